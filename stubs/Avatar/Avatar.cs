// Stand-in for the Avatar package namespace (an avatar customisation library): src's SignalManager
// imports it but uses nothing from it; it exists so that file compiles.
namespace Avatar { internal static class NamespaceAnchor { } }
