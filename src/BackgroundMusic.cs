/*
 * Keeps a single music object alive across scene loads and starts or stops its AudioSource on
 * request.
 */
using UnityEngine;

/// <summary>
/// The music, kept playing across scene loads.
/// </summary>
public class BackgroundMusic : MonoBehaviour
{
    public static BackgroundMusic Instance { get; private set; }

    void Awake()
    {
        // A copy that wakes in a later scene destroys itself, so only the first object stays.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayMusic()
    {
        GetComponent<AudioSource>().Play();
    }

    public void StopMusic()
    {
        GetComponent<AudioSource>().Stop();
    }
}
