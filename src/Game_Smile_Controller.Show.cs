using UnityEngine;

public partial class Game_Smile_Controller
{
    /// <summary>
    /// Shows the happy smile (the first sprite) for a kill or the sad one (the second) for a
    /// death, with its particles, for 3 seconds.
    /// </summary>
    public void Show_smile(bool happy)
    {
        GetComponent<SpriteRenderer>().sprite = mas_smiles[happy ? 0 : 1];
        GetComponent<SpriteRenderer>().enabled = true;
        Particle_for_smile.SetActive(true);
        StopCoroutine("Visible_SpriteRenderer");
        StartCoroutine("Visible_SpriteRenderer");
    }
}
