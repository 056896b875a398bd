using UnityEngine;

/// <summary>
/// The aiming guide: a hint at the finger and dots from the arrow along the aim, spaced by the
/// draw.
/// </summary>
public class AimTips : MonoBehaviour
{
    public static AimTips instance { get; private set; }

    public Transform finger_tip;
    public Transform[] dots;

    void Awake()
    {
        instance = this;
    }

    public void ShowAimingTip(Vector2 finger, float distance, Vector2 direction, Vector3 arrow_position)
    {
        finger_tip.position = finger;
        for (int i = 0; i < dots.Length; i++)
            dots[i].position = arrow_position + (Vector3)(direction * distance * (i + 1) / 2f);
    }
}
