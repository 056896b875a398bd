/*
 * Sets up and drives the player's one protective skill button. Init reads
 * PlayerInventory.current_protective_skill: values 0 to 2 show the plain energy, bow or flying
 * shield, and values 3 to 5 show its reflecting version. The energy and bow shields lock their
 * button on activation and drain a fill image over the shield's life. Their deactivation methods
 * unlock the button after the reload time while the image refills. The flying shield instead
 * changes direction while active and shows a cooldown fill.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSkills : MonoBehaviour
{
    public EnergyShield energy_shield;
    public BowShield bow_shield;
    public FlyingShield flying_shield;
    /// <summary>
    /// True means ready. Both shields start usable; each flag is cleared on activation and set
    /// again only by the delayed call in its deactivation method.
    /// </summary>
    bool is_energy_shield_reload = true;
    bool is_bow_shield_reload = true;
    bool is_flying_shield_reload = false;

    [Header("energy_shield")]
    public float energy_shield_reload_time;
    public Image energy_shield_reload_img;
    public Image energy_shield_icon;
    public Sprite energy_shield_reflecting_sprite;

    [Header("bow_shield")]
    public float bow_shield_reload_time;
    public Image bow_shield_reload_img;
    public Image bow_shield_icon;
    public Sprite bow_shield_reflecting_sprite;

    [Header("flying_shield")]
    public Image flying_shield_reload_img;
    public Image flying_shield_icon;
    public Sprite flying_shield_reflecting_sprite;

    public GameObject energy_shield_bt;
    public GameObject bow_shield_bt;
    public GameObject flying_shield_bt;

    public Color32 deactive_color;
    public Color32 wail_color;

    public RectTransform SkillsPanel;

    void Start()
    {
        // Mirrors the skills panel when GlobalVariables.player_potision is false, so the buttons
        // sit on the other side.
        if(!GlobalVariables.player_potision)
            SkillsPanel.localScale = new Vector3(-1, 1, 1);

        Init();
    }
    public void Init()
    {
        // All three buttons are hidden first, so at most one is shown after the checks, and none
        // for a value outside 0 to 5.
        energy_shield_bt.SetActive(false);
        bow_shield_bt.SetActive(false);
        flying_shield_bt.SetActive(false);

        if (PlayerInventory.current_protective_skill == 0 || PlayerInventory.current_protective_skill == 3)
        {
            energy_shield_bt.SetActive(true);
            energy_shield.gameObject.SetActive(true);
            energy_shield.player_skills = this;
            if (PlayerInventory.current_protective_skill == 3)
            {
                energy_shield.MakeReflecting();
                // The reflecting energy shield gets a 12-second reload instead of the inspector
                // value.
                energy_shield_reload_time = 12;
                energy_shield_icon.sprite = energy_shield_reflecting_sprite;
            }
        }
        else if (PlayerInventory.current_protective_skill == 1 || PlayerInventory.current_protective_skill == 4)
        {
            bow_shield_bt.SetActive(true);
            bow_shield.gameObject.SetActive(true);
            bow_shield.playe_skills = this;
            if (PlayerInventory.current_protective_skill == 4)
            {
                bow_shield.MakeReflecting();
                bow_shield_reload_time = 12;
                bow_shield_icon.sprite = bow_shield_reflecting_sprite;
            }
        }
        else if (PlayerInventory.current_protective_skill == 2 || PlayerInventory.current_protective_skill == 5)
        {
            flying_shield_bt.SetActive(true);
            flying_shield.gameObject.SetActive(true);
            // Value 5 changes only the icon; no reload time is set for the flying shield here.
            if (PlayerInventory.current_protective_skill == 5)
            {
                flying_shield_icon.sprite = flying_shield_reflecting_sprite;
            }
        }
    }



    public void Shield1()
    {
        // Ignored while the shield is up or still reloading, so repeated taps do nothing.
        if(!energy_shield.is_active && is_energy_shield_reload)
        {
            energy_shield.Activate();
            is_energy_shield_reload = false;
            energy_shield_icon.color = deactive_color;
            energy_shield_reload_img.fillAmount = 1;
            energy_shield_reload_img.color = wail_color;
            
            energy_shield_reload_img.DOFillAmount(0, energy_shield.life_time).SetEase(Ease.Linear);
        }
    }

    public void EnergyShieldDeactivated()
    {

        // Readiness returns through a DOTween delayed call of energy_shield_reload_time seconds,
        // separate from the refill tween below.
        DOVirtual.DelayedCall(energy_shield_reload_time, ()=> {
            is_energy_shield_reload = true;
        });
        energy_shield_reload_img.color = Color.white;
        // The refill lasts the same time, so the icon turns white about when the button unlocks,
        // e.g. after 12 seconds for the reflecting shield.
        energy_shield_reload_img.DOFillAmount(1, energy_shield_reload_time).SetEase(Ease.Linear).OnComplete(() => {
            energy_shield_icon.color = Color.white;
        });
    }

    public void Shield2()
    {

        
        if (!bow_shield.is_active && is_bow_shield_reload)
        {
            bow_shield.Activate();
            is_bow_shield_reload = false;
            bow_shield_icon.color = deactive_color;
            bow_shield_reload_img.fillAmount = 1;
            bow_shield_reload_img.color = wail_color;
            bow_shield_reload_img.DOFillAmount(0, bow_shield.life_time).SetEase(Ease.Linear);
        }
    }

    public void BowShieldDeactivated()
    {
        DOVirtual.DelayedCall(bow_shield_reload_time, () => {
            is_bow_shield_reload = true;
        });
        bow_shield_reload_img.color = Color.white;
        bow_shield_reload_img.DOFillAmount(1, bow_shield_reload_time).SetEase(Ease.Linear).OnComplete(()=>
        {
          bow_shield_icon.color = Color.white;
        });
    }

    public void Shield3()
    {
        // Works only while the flying shield is active; the fill below is a display and is not
        // checked before the next press.
        if(flying_shield.is_active)
        {
            flying_shield.ChangeDirection();

            flying_shield_icon.color = deactive_color;
            flying_shield_reload_img.fillAmount = 1;
            flying_shield_reload_img.color = wail_color;
            flying_shield_reload_img.DOFillAmount(0, flying_shield.reload_time).SetEase(Ease.Linear).OnComplete(() => {
                flying_shield_icon.color = Color.white;
                flying_shield_reload_img.fillAmount = 1;
                flying_shield_reload_img.color = Color.white;
            });
        }
    }
}
