using UnityEngine;

public class PlayerCriticalPoint : MonoBehaviour
{
    public void TakeHit(Transform blade, float arrow_z) { }
}
