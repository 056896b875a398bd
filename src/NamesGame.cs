using UnityEngine;
using UnityEngine.UI;

public class NamesGame : MonoBehaviour
{

    public static NamesGame Instance;

    public Text textGame;
    // Use this for initialization
    void Start()
    {
        // Instance is assigned in Start, so code that runs earlier sees null.
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetName(string nameGame)
    {
        textGame.text = nameGame;
    }
}
