using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
    public static BackgroundMusic Instance { get; private set; }

    public void PlayMusic() { }
    public void StopMusic() { }
}
