/*
 * Holds the smile sprites and a particle object. The coroutine waits three seconds, then hides
 * this object's SpriteRenderer and deactivates the particle object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Game_Smile_Controller : MonoBehaviour
{
    public Sprite[] mas_smiles;
    public GameObject Particle_for_smile;

    public static Game_Smile_Controller Instance { get; private set; }
    private void Awake() { Instance = this; }


    IEnumerator Visible_SpriteRenderer(){
        
        yield return new WaitForSeconds(3.0f);

        GetComponent<SpriteRenderer>().enabled = false;
        Particle_for_smile.SetActive(false);

    }
}
