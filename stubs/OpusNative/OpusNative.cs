// Stand-in for OpusNative (a native Opus voice codec binding): src imports the namespace but calls
// nothing from it; it exists so that file compiles.
namespace OpusNative { internal static class NamespaceAnchor { } }
