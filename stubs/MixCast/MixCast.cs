// Stand-in for MixCast (a mixed-reality video capture SDK): src imports its namespaces (MixCast,
// MixCast.Core, MixCast.Extensions) but calls nothing from them; they exist so those files compile.
namespace MixCast { internal static class NamespaceAnchor { } }
namespace MixCast.Core { internal static class NamespaceAnchor { } }
namespace MixCast.Extensions { internal static class NamespaceAnchor { } }
