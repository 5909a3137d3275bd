// Stand-in for engine and third-party namespaces that the game's files import but use nothing from; each holds one internal
// placeholder type so that the imports compile.
namespace UniRx { internal static class NamespacePlaceholder { } }
namespace MEC { internal static class NamespacePlaceholder { } }
namespace Facebook.Unity { internal static class NamespacePlaceholder { } }
namespace Facebook.MiniJSON { internal static class NamespacePlaceholder { } }
namespace Doozy.Runtime.UIManager.Containers { internal static class NamespacePlaceholder { } }
namespace DarkTonic.MasterAudio { internal static class NamespacePlaceholder { } }
namespace VivoxUnity { internal static class NamespacePlaceholder { } }
namespace GameDataEditor { internal static class NamespacePlaceholder { } }
namespace BlendModes { internal static class NamespacePlaceholder { } }
namespace NGUI.Common { internal static class NamespacePlaceholder { } }
namespace UnityUtils { internal static class NamespacePlaceholder { } }
namespace Duck.Http { internal static class NamespacePlaceholder { } }
namespace Duck.Http.Service { internal static class NamespacePlaceholder { } }
namespace Duck.Http.Core { internal static class NamespacePlaceholder { } }
namespace DUCK.HTTP { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Serialization { internal static class NamespacePlaceholder { } }
namespace UnityEngine.PlayerLoop { internal static class NamespacePlaceholder { } }
namespace UnityEngine.SocialPlatforms { internal static class NamespacePlaceholder { } }
