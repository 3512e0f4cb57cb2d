// Stand-in for the Utilities package namespace (a shared helper library): src imports it but uses
// nothing from it (its StaticFunctions come from src's own TheDrop namespace); it exists so those
// files compile.
namespace Utilities { internal static class NamespaceAnchor { } }
