using DG.Tweening;
using UnityEngine;

/// <summary>
/// The promo card strip: when its timer runs out it moves to the next card by itself. A drag
/// resets the timer (ResetTimerAmination), and after each move the next card is picked the same
/// way a drag's end picks it.
/// </summary>
public class contentController : MonoBehaviour
{
    public static contentController Instance { get; private set; }

    public GameObject content;
    public ResetTimerAmination drag_trigger;
    public float timer;
    public float time_on_card = 3f;
    public int positionYContent;
    public int nextNumber;
    public bool down = true;
    public int countImage;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        drag_trigger.OnEndDrag(null);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer < time_on_card)
            return;
        timer = 0;
        content.transform.DOLocalMove(new Vector3(0, nextNumber, 0), 0.5f).OnComplete(() => drag_trigger.OnEndDrag(null));
    }
}
