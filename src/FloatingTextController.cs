using UnityEngine;

public class FloatingTextController : MonoBehaviour
{
    public static void GetCanvas() { }
}
