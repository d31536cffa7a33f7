// Stand-in for the Unity engine's UnityEngine.SocialPlatforms: imported by KTGameCenterCtrl, nothing in it is used.
namespace UnityEngine.SocialPlatforms
{
    // A namespace with no type in it is not seen by other assemblies: this empty type keeps it there.
    internal static class NamespaceMarker { }
}
