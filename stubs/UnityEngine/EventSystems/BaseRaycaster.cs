// Stand-in for the Unity engine: the base of the raycasters; the host's click needs no raycast.
namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
    }
}
