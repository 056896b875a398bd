// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): the widgets
// keep their values and draw nothing; the host delivers drags to EventTrigger.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Scrollbar : MonoBehaviour
    {
        [SerializeField] float m_Size = 0.2f;
        public float size
        {
            get => m_Size;
            set => m_Size = Mathf.Clamp01(value);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position, delta;
    }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
