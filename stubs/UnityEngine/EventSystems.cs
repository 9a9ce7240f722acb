// Stands in for Unity's UnityEngine.EventSystems: UIBehaviour and pointer event data.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class PointerEventData
    {
    }
}
