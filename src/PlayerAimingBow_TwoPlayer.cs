/*
 * Drives one player's bow in a two-player match. Drag input bends the arms, head, bow and
 * bowstring toward an aim, and a release spawns arrow prefabs pushed by a physics force.
 * RotateAimingBlog turns two touch points into a clamped pull, a power value and a launch
 * direction, and stores them in fields that LunchArrow and the launch methods read later, so
 * aiming has to come before launching. Init must run first: it picks the weapon record, lays out
 * the bowstring and computes the arm ratio k that the rotation maths uses. Repeated calls to
 * PowerArrorTimer charge a power arrow through two countdowns, and KillPlayer hands the arm, bow
 * and arrow over to physics.
 */
using UnityEngine;

public class PlayerAimingBow_TwoPlayer : MonoBehaviour {

    public PlayerWeaponController_TwoPlayers player_weapon_controller;

    public CurrentWeapon_TwoPlayers current_weapon;

    public Transform R_arm, L_arm, R_arm_part, L_arm_part;

    public Transform head;

    public Transform bow;

    public Transform bow_point;

    public bool isAiming;

    private Vector2 directionVector;
    private Vector2 fingerVector;
    private Vector2 previous_fingerVector;
    private Vector2 vDistance;

    Vector2 force;

	public SpriteRenderer R_arm_spr_rnd;
	public LineRenderer bowstring;

    /// <summary>
    /// Ratio of the R_arm-to-L_arm horizontal gap over the L_arm-to-bow_point gap, set in Init; the
    /// rotation methods scale sin(angle) by it to find the bow angle.
    /// </summary>
    private float k;

    public GameObject arrow;

    public GameObject[] bullets;

    private GameObject bulletInstance;
    private GameObject bulletInstance1;
    private GameObject bulletInstance2;
    private GameObject bulletInstance3;
    private GameObject bulletInstance4;

    public bool is_Dead;

    public bool arrow_is_active;
    public float angle;
    private float power;
    private float distance;
    private float offset;
    private float D;
    private float deg;
    private float required_angle;

    [Header("Power arrow")]

    public GameObject[] power_bullets;

    public float base_arrow_holding_time;

    public float second_base_arrow_holding_time;

    private float current_arrow_holding_time;

    private float second_current_arrow_holding_time;

    /// <summary>
    /// Set by SetPowerArrow once both countdowns are spent; LunchArrow reads it to choose the power
    /// launch, and every launch clears it.
    /// </summary>
    private bool power_arrow_activated;
    private ParticleSystem power_arrow_effect;
    private ParticleSystem power_arrow_activate_effect;
    public AudioClip power_arrow_sound;

    /// <summary>
    /// Supplies the rotation of player 2's main plain arrow only; triple-shot side arrows and all
    /// power arrows use the held arrow's rotation.
    /// </summary>
    public Transform arrow_for_2d_player;

    public void Init () {

        if (player_weapon_controller.player_number == 1)
        {
            current_weapon = LinkingScriptForWeapons.instance.CurrentWeapon_TwoPlayers_1;
        }
        else
        {
            current_weapon = LinkingScriptForWeapons.instance.CurrentWeapon_TwoPlayers_2;
        }

        // The points are top tip, pull point and bottom tip; only index 1 moves while drawing.
        bowstring.positionCount = 3;
		bowstring.sortingOrder = 3;
		bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
		bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0));
		bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));

        // find the k
        // a / sin A = b / sin B

        // find k
        // k = a / b 
        float a = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        float b = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        // Law-of-sines ratio. For example, with a = 1 and b = 2, k = 0.5.
        k = a / b;

        // Both countdowns start full, so the first power arrow needs the whole holding time.
        current_arrow_holding_time = base_arrow_holding_time;

        second_current_arrow_holding_time = second_base_arrow_holding_time;

        LoadPowerArrowEffect();

    }

	// rotate the R_arm, head and L_arm
    public void RotateAimingBlog (Vector2 pos1, Vector2 pos2) {

        // Player 2 faces the other way, so the drag is reversed here; Rotating2 undoes this, so
        // both players fire along pos1 - pos2.
        if (player_weapon_controller.player_number == 1)
        {
            fingerVector = pos1 - pos2;
        }
        else
        {
            fingerVector = pos2 - pos1;
        }

        // If the input is unchanged since the last call, the pose is already current and nothing
        // is recomputed. The raw vector is compared, before it is normalised.
        if (previous_fingerVector == fingerVector)
        {
            return;
        }
        else
        {
            previous_fingerVector = fingerVector;
        }

        // This is the director vector
        fingerVector.Normalize();
        // This is the distance which allows to compute the power of shot
        vDistance = Vector2.ClampMagnitude(pos1 - pos2, 6.0f);

        // compute the power and if it's not enough then return
        power = vDistance.magnitude * 142;
        // power is 142 times the clamped pull, so it peaks at 852 for 6 units. Below 71, which is
        // a pull under 0.5 units, the pose is not changed and a hidden arrow stays hidden.
        if (power < 71f)
        {
            return;
        }

        // The first valid pull shows the held arrow; LunchArrow hides it again.
        if (arrow_is_active == false)
        {
            arrow_is_active = true;
            arrow.SetActive(true);
        }

        // Rotating or Rotating2 writes directionVector, which the launch force depends on.
        Moving(pos1, pos2);
        if (player_weapon_controller.player_number == 1)
        {
            Rotating();
        }
        else
        {
            Rotating2();
        }

    }

    void Moving (Vector2 pos1, Vector2 pos2)
    {
        // This repeats the 6 unit clamp of vDistance on the raw points.
        distance = Vector2.Distance(pos1, pos2);
        if (distance > 6f)
            distance = 6f;

        // bow_point's local y in R_arm space plus a fixed shift gives the hand's rest height;
        // Reset_R_arm_part uses the same formula.
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;

        // The hand moves by a quarter of the pull, so a 6 unit pull shifts it 1.5 units.
        R_arm_part.localPosition = new Vector2(0.0f, offset + distance / 4);

        // Above a local y of 0.029, the arm sprite is hidden.
        if (R_arm_part.localPosition.y > 0.029f)
        {
            // hide arm
            R_arm_spr_rnd.enabled = false;

        }
        else
        {
            // return arm 
            R_arm_spr_rnd.enabled = true;

        }
        // The middle string point moves back by the same quarter: a 6 unit pull takes x from -0.4
        // to -1.9.
        bowstring.SetPosition(1, new Vector3(-0.4f - distance / 4, -0.1f, 0));
    }

    void Rotating ()
    {
        // The aim is limited to -60..65 degrees. The head follows the aim only within about 25
        // degrees either way and holds at that limit beyond it.
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
        // set min and max values
        if (angle > 65)
        {
            angle = 65;
        }
        else if (angle < -60)
        {
            angle = -60;
        }

        if (angle < 25 && angle > -25)
        {
            head.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        }
        else if (angle > 25)
        {
            head.rotation = Quaternion.AngleAxis(25, Vector3.forward);

        }
        else
        {
            head.rotation = Quaternion.AngleAxis(-25, Vector3.forward);

        }

        // R_arm turns with the aim plus a fixed 90 degrees.
        R_arm.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);

        // Now we need to find the angle for L_arm
        // find D first
        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);

        // Law of sines gives sin(deg) = k * sin(angle). With k = 0.5 and angle = 30, D = 0.25 and
        // deg is about 14.5, so required_angle = 180 - 14.5 - 30 + 90 = 225.5, which is applied
        // negated to L_arm.
        deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        required_angle = 180 - deg - angle;
        required_angle = required_angle + 90;

        // this will rotate the left arm
        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);

        // this will rotate the bow
        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90 + deg)));

        // The launch direction is the unit vector of the clamped angle, so a drag steeper than 65
        // degrees still fires at 65.
        directionVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    void Rotating2()
    {
        // Same steps as Rotating, but the angle is negated and rotations run about Vector3.back,
        // which mirrors the pose for the player facing the other way.
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
        angle = -angle;
        // set min and max values
        if (angle > 65)
        {
            angle = 65;
        }
        else if (angle < -60)
        {
            angle = -60;
        }

        if (angle < 25 && angle > -25)
        {
            head.rotation = Quaternion.AngleAxis(angle, Vector3.back);

        }
        else if (angle > 25)
        {
            head.rotation = Quaternion.AngleAxis(25, Vector3.back);

        }
        else
        {
            head.rotation = Quaternion.AngleAxis(-25, Vector3.back);

        }

        R_arm.rotation = Quaternion.AngleAxis(angle + 90, Vector3.back);

        // Now we need to find the angle for L_arm
        // find D first
        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);

        deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        required_angle = 180 - deg - angle;
        required_angle = required_angle + 90;

        // this will rotate the left arm
        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.back);

        // this will rotate the bow
        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90 + deg)));

        // Negating the angle and then the vector restores pos1 - pos2. A reversed finger vector
        // (1, -1) gives angle 45 and a final direction of about (-0.71, 0.71).
        directionVector = new Vector2(Mathf.Cos(-angle * Mathf.Deg2Rad), Mathf.Sin(-angle * Mathf.Deg2Rad));
        directionVector = -directionVector;

    }

    /// <summary>
    /// power keeps its value from the last RotateAimingBlog call, so a release after a pull shorter
    /// than 0.5 units fires nothing.
    /// </summary>
    public void LunchArrow ()
    {

        if (power < 71f)
        {
            return;
        }

        // return transform to normal position
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0f));
        
        // disable the arrow
        arrow.SetActive(false);
        arrow_is_active = false;

        // The power path runs only after SetPowerArrow; both paths refill the charge timers.
        if (power_arrow_activated == false)
        {
            LaunchSimpleArrow();

        }
        else
        {
            LaunchPowerArrow();
        }

    }

    /// <summary>
    /// Restores the three points laid out in Init.
    /// </summary>
    public void ResetBowString ()
    {
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0f));
        bowstring.SetPosition(1, new Vector3(-0.4f, -0.1f, 0f));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0f));
    }

    /// <summary>
    /// Returns the hand to its rest height with no pull and shows the arm sprite.
    /// </summary>
    void Reset_R_arm_part ()
    {
        float offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2 (0.0f, offset);
        R_arm_spr_rnd.enabled = true;

    }

    /// <summary>
    /// Stops pending Invokes with these names on this component. The bow and the held arrow then
    /// drop at separate random delays of 0.1 to 0.3 seconds.
    /// </summary>
    public void KillPlayer () {
        // aiming stops here
        is_Dead = true;
        CancelInvoke("FindAngleAndPower");
        CancelInvoke("LaunchingArrow");

        // activate physics of arm and allow it to fall
        R_arm_part.GetComponent<Rigidbody2D>().isKinematic = false;
        // The dynamic arm part swings on its hinge, and the arrow released later copies its
        // velocity.
        R_arm_part.GetComponent<HingeJoint2D>().enabled = true;

        // return bowstring to point
        ResetBowString();

        // return R_arm_part to normal
        R_arm_part.localPosition = new Vector2(0, -0.76f);
        // The bowstring and hand are reset first, so the limp pose starts undrawn.
        R_arm_spr_rnd.enabled = true;

        // release bow
        Invoke("ReleaseBowAfterDeath", Random.Range(0.1f, 0.3f));

        // release arrow
        Invoke("ReleaseArrowAfterDeath", Random.Range(0.1f, 0.3f));

        player_weapon_controller.DeactivateEnergyShield();
    }

    void ReleaseBowAfterDeath ()
    {
        // The bow may already be destroyed by the time this delayed call runs.
        if (bow == null)
        {
            return;
        }

        // Unparented and made dynamic, the bow falls on its own, starting with L_arm_part's
        // velocity.
        bow.transform.SetParent (null);
        bow.GetComponent<Rigidbody2D> ().isKinematic = false;
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    void ReleaseArrowAfterDeath ()
    {
        if (arrow == null)
        {
            return;
        }

        arrow.transform.SetParent (null);
        arrow.GetComponent<Rigidbody2D>().isKinematic = false;
        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    private void LaunchSimpleArrow()
    {
        // Player 2 takes the main arrow's rotation from arrow_for_2d_player.
        if (player_weapon_controller.player_number == 1)
        {
            bulletInstance = Instantiate(bullets[current_weapon.current_weapon_id], arrow.transform.position, arrow.transform.rotation);
        }
        else
        {
            bulletInstance = Instantiate(bullets[current_weapon.current_weapon_id], arrow.transform.position, arrow_for_2d_player.rotation);
        }

        // The force grows with the square of the pull: direction * |v| * 142|v|. A 3 unit pull
        // gives 3 * 426 = 1278, and the 6 unit cap gives 5112.
        force = directionVector * vDistance.magnitude * power;
        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);

        player_weapon_controller.PlayLaunchingArrowSound();

        // Weapon id 5 fires a triple: two extra arrows get the same force shifted 400 up and 400
        // down in y.
        if (current_weapon.current_weapon_id == 5)
        {
            bulletInstance1 = Instantiate(bullets[current_weapon.current_weapon_id], arrow.transform.position, arrow.transform.rotation);
            bulletInstance2 = Instantiate(bullets[current_weapon.current_weapon_id], arrow.transform.position, arrow.transform.rotation);

            bulletInstance1.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400));
            bulletInstance2.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400));

            Invoke("ChangeBulletTag1", 0.16f);
        }


        // Only the plain path spends an arrow from the weapon record.
        current_weapon.SpendArrow();

        DeactivatePowerArrow();

        // The retag runs 0.16 s later and reads the bulletInstance field at that moment, not the
        // instance created here.
        Invoke("ChangeBulletTag", 0.16f);

        player_weapon_controller.DeactivateEnergyShield();


    }

    /// <summary>
    /// Gives the main arrow the e_arrow tag once the delay has passed.
    /// </summary>
    private void ChangeBulletTag()
    {
        bulletInstance.tag = "e_arrow";
    }

    /// <summary>
    /// Tags the two side arrows of a triple shot.
    /// </summary>
    private void ChangeBulletTag1()
    {
        bulletInstance1.tag = "e_arrow";
        bulletInstance2.tag = "e_arrow";
    }

    /// <summary>
    /// Tags the four side arrows of the bow 5 power shot.
    /// </summary>
    private void ChangeBulletTag2()
    {

        Debug.Log("ChangeBulletTag2");

        bulletInstance1.tag = "e_arrow";
        bulletInstance2.tag = "e_arrow";
        bulletInstance3.tag = "e_arrow";
        bulletInstance4.tag = "e_arrow";
    }

    /// <summary>
    /// Tags the single side arrow of the bow 2 and bow 3 power shot.
    /// </summary>
    private void ChangeBulletTag3()
    {
        bulletInstance1.tag = "e_arrow";
    }

    private void LaunchPowerArrow()
    {
        // Power prefabs are indexed by bow id minus one, so bow 1 uses power_bullets[0].
        // PowerArrorTimer only charges for ids 1 to 6.
        bulletInstance = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);

        force = directionVector * vDistance.magnitude * power;
        bulletInstance.GetComponent<Rigidbody2D>().AddForce(force);

        // The sound plays at the world origin, not at the bow.
        if (GlobalVariables.sound == true)
        {
            AudioSource.PlayClipAtPoint(power_arrow_sound, Vector3.zero);
        }

        // Spread by bow id: 1 adds two arrows at +/-400, 5 adds four at +/-250 and +/-450, 2 and 3
        // add one at +400 or -400 by coin flip, and 4 and 6 fire a single arrow.
        if (PlayerInventory.current_bow_id == 1)
        {
            bulletInstance1 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            bulletInstance2 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);

            bulletInstance1.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400));
            bulletInstance2.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400));

            Invoke("ChangeBulletTag1", 0.16f);
        }

        if (PlayerInventory.current_bow_id == 5)
        {

            bulletInstance1 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            bulletInstance2 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);

            bulletInstance3 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);
            bulletInstance4 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);

            bulletInstance1.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 250));
            bulletInstance2.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 250));

            bulletInstance3.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 450));
            bulletInstance4.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 450));
            
            Invoke("ChangeBulletTag2", 0.16f);
        }

        if (PlayerInventory.current_bow_id == 2 || PlayerInventory.current_bow_id == 3)
        {
            bulletInstance1 = Instantiate(power_bullets[PlayerInventory.current_bow_id - 1], arrow.transform.position, arrow.transform.rotation);

            if (Random.value > .5f)
            {
                bulletInstance1.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y + 400));
            }
            else
            {
                bulletInstance1.GetComponent<Rigidbody2D>().AddForce(new Vector2(force.x, force.y - 400));

            }
            Invoke("ChangeBulletTag3", 0.16f);
        }

        // The main arrow is retagged on every power shot, alongside any side-arrow retag scheduled
        // above.
        Invoke("ChangeBulletTag", 0.16f);

        DeactivatePowerArrow();
        DeactivatePowerEffects();
        player_weapon_controller.DeactivateEnergyShield();
    }

    #region Power Arrow Launching effects

    /// <summary>
    /// Each call subtracts one frame's Time.deltaTime, first from current_arrow_holding_time, then,
    /// through StartPowerArrow, from the second timer. With times of 1 and 0.5 seconds, activation
    /// comes after about 1.5 seconds of per-frame calls.
    /// </summary>
    public void PowerArrorTimer ()
    {

        // don't start holding timer, if the power arrow is already activated
        if (power_arrow_activated == true)
            return;

        // don't allow power arrow, if don't have one
        if (PlayerInventory.current_bow_id == 0 || PlayerInventory.current_bow_id >= 7)
            return;

        // don't allow power arrow if there is already other weapons
        if (current_weapon.current_weapon_id != 0)
        {
            return;
        }

        //yes, we can start holding
        if (current_arrow_holding_time > 0.0f)
        {
            current_arrow_holding_time = current_arrow_holding_time - Time.deltaTime * 1.0f;

        }
        else
        {
            StartPowerArrow();
        }


    }

    void StartPowerArrow()
    {

        if (second_current_arrow_holding_time > 0.0f)
        {
            second_current_arrow_holding_time = second_current_arrow_holding_time - Time.deltaTime * 1.0f;
        }
        else
        {
            SetPowerArrow();
        }
    }

    /// <summary>
    /// Reached once per charge, because PowerArrorTimer returns early once the flag is set.
    /// </summary>
    void SetPowerArrow()
    {

        // arrow is activated. In this case we can set power arrow effect
        power_arrow_activated = true;

        if (power_arrow_activate_effect.isPlaying == false)
        {
            power_arrow_activate_effect.Play();
        }
    }

    /// <summary>
    /// Refills both timers, so the next power arrow needs a full charge again.
    /// </summary>
    void DeactivatePowerArrow()
    {

        power_arrow_activated = false;
        current_arrow_holding_time = base_arrow_holding_time;
        second_current_arrow_holding_time = second_base_arrow_holding_time;

    }

    /// <summary>
    /// Stops the bow effect started by SetPowerArrow.
    /// </summary>
    void DeactivatePowerEffects()
    {
        //bow - helper effects
        power_arrow_activate_effect.Stop();
    }

    /// <summary>
    /// For bow ids outside 1..6, nothing is loaded, and the effect field stays unset.
    /// PowerArrorTimer refuses the same ids, so SetPowerArrow is never reached for them.
    /// </summary>
    void LoadPowerArrowEffect()
    {

        // current weapon is not a bow and is forbidden to load effect
        if (PlayerInventory.current_bow_id == 0 || PlayerInventory.current_bow_id >= 7)
        {
            return;
        }

        // The prefab path is built from the bow id, and the effect is parented to bow_point so it
        // follows the bow as it turns.
        power_arrow_activate_effect = Instantiate(Resources.Load<ParticleSystem>("Prefabs/PowerArrowEffects/BowEffects/PAAE_" + PlayerInventory.current_bow_id.ToString()), bow_point);

        power_arrow_activate_effect.transform.localPosition = Vector2.zero;
        power_arrow_activate_effect.transform.localRotation = Quaternion.Euler(90, 0, 0);

        // Replaces any clip assigned in the Inspector with the clip for the current bow.
        power_arrow_sound = Resources.Load<AudioClip>("Prefabs/PowerArrowEffects/Sounds/PAS_" + PlayerInventory.current_bow_id.ToString());


    }

    #endregion
}
