using UnityEngine;

public class contentController : MonoBehaviour
{
    public static contentController Instance { get; private set; }

    public GameObject content;
    public float timer;
    public int positionYContent;
    public int nextNumber;
    public bool down = true;
    public int countImage;
}
