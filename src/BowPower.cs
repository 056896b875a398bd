/*
 * Shows the bow's draw strength as a percentage label: SetPower fills in the text and shows it
 * while the player aims, and releasing the mouse button hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;


public class BowPower : MonoBehaviour
{

    public static BowPower instance { get; private set; }
    public Text power;


    private void Awake()
    {

        instance = this;

    }

    void Update()
    {


        if (Input.GetMouseButtonDown(0))
        {
            DOVirtual.DelayedCall(0.1f, delegate
            {
            });
        }


        // The label hides on release; SetPower shows it again on the next draw.
        if (Input.GetMouseButtonUp(0))
        {
            power.enabled = false;

        }

    }

    public void SetPower(float power_count)
    {
        float max_power_count = 16.7f;

        // The raw draw value is scaled by 16.7 and rounded to a whole number, so 6 becomes 100.2
        // and shows as "100%".
        float power_percent = power_count * max_power_count;

        float round_power = (float)Math.Round(power_percent, 0);
        power.text = "" + round_power + "%";
        power.enabled = true;
       



    }



}
