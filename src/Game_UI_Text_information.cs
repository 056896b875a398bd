using UnityEngine;
using UnityEngine.UI;
public class Game_UI_Text_information : MonoBehaviour
{
    [SerializeField] private Text inf;

    public static Game_UI_Text_information Instance { get; private set; }
    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Appends to the text, so earlier messages stay.
    /// </summary>
    public void Set_Text(string infText){
        inf.text += infText;
    }
}
