using UnityEngine;

/// <summary>
/// Floating texts (points, coins) are shown on the canvas tagged "FloatingTextCanvas".
/// </summary>
public class FloatingTextController : MonoBehaviour
{
    static GameObject canvas;

    public static void GetCanvas()
    {
        canvas = GameObject.FindGameObjectWithTag("FloatingTextCanvas");
    }
}
