using UnityEngine;

public class AimTips : MonoBehaviour
{
    public static AimTips instance { get; private set; }

    public void ShowAimingTip(Vector2 finger, float distance, Vector2 direction, Vector3 arrow_position) { }
}
