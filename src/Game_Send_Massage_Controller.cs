/*
 * Relays calls to static events through a singleton. Each public method raises one event with its
 * argument, and the null check skips the raise when nothing has subscribed.
 */
using UnityEngine;
using DG.Tweening;
public class Game_Send_Massage_Controller : MonoBehaviour
{
    public static event MyEvent New_Sped;
    /// <summary>
    /// Position_X raises this event, not New_Sped.
    /// </summary>
    public static event MyEvent New_Sped1;
    public static event MyEvent2 Kill_all_arrow;

    public static Game_Send_Massage_Controller Instance { get; private set; }
    private void Awake() { Instance = this; }

    public delegate void MyEvent(float speed);
    public void Method_A(float speed){
        if(New_Sped!=null) New_Sped(speed);
    }

    public delegate void MyEvent2();
    public void Position_X(float posit){
        if (New_Sped1 != null) New_Sped1(posit);
    }

    public void Kill_All_Arrow(){
        if (Kill_all_arrow != null) Kill_all_arrow();
    }
}
