// Stand-ins for plug-in namespaces that src/ only imports (nothing from them is used). A namespace
// exists in a compiled assembly only through a type inside it, hence the empty marker classes.
namespace Soomla.Store { internal static class NamespaceMarker { } }
namespace Gamedonia.Logic { internal static class NamespaceMarker { } }
namespace DG.Tweening { internal static class NamespaceMarker { } }
namespace Tapjoy { internal static class NamespaceMarker { } }
namespace StsAssets.SocialNetworks { internal static class NamespaceMarker { } }
namespace UnityStoreReceipt { internal static class NamespaceMarker { } }
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
