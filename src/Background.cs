using UnityEngine;

public class Background : MonoBehaviour
{
    public static Background instance { get; private set; }

    public void ChangeBackground() { }
}
