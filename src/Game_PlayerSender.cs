/*
 * Turns a mouse or touch drag into aiming and shooting for the local archer, but only while
 * Status_Scene reports the enemy as alive. A press fixes the drag start. Holding updates the end
 * point and, once the drag is long enough, shows the nocked arrow, pulls back the arm and
 * bowstring, and turns the head, arms and bow. Release spawns a physics arrow from the values the
 * last aiming frame left in the shared fields, and reports the shot to Game_Controller. KillPlayer
 * turns the rig into loose physics parts and schedules the object's removal.
 */
using UnityEngine;
using Assets.All_Scripts;
public class Game_PlayerSender : MonoBehaviour
{
    public Transform R_arm, L_arm, R_arm_part, L_arm_part;
    public Transform head;
    public Transform bow;
    public Transform bow_point;
    public bool isAiming;

    /// <summary>
    /// Awake sets this with no duplicate check, so other scripts reach whichever archer awoke last.
    /// </summary>
    public static Game_PlayerSender Instance { get; private set; }
    private void Awake()
    {
        Instance = this;
    }

    #region Arm Rotation Variables

    /// <summary>
    /// pos1 is the world point where the drag began and pos2 is the current drag point.
    /// directionVector is the unit vector of the clamped aim angle; Rotating writes it and
    /// LunchArrow reads it.
    /// </summary>
    Vector2 pos1, pos2, directionVector;
    public SpriteRenderer R_arm_spr_rnd;

    float k;
    #endregion

    #region Bow String Variables
    public LineRenderer bowstring;
    #endregion

    #region Bullet and Fire Transform Variables
    public GameObject arrow, bullet;
    #endregion

    #region other stuff
    public bool is_Dead;
    #endregion

    #region Arrow Aiming Variables
    public float er;
    public Game_EnemyReceiver enemy_receiver;
    #endregion

    private void Start()
    {
        bowstring.SetVertexCount(3);
        bowstring.sortingOrder = 3;
        // Set bowstring
        bowstring.SetPosition(0, new Vector3(-0.40f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.40f, -0.10f, 0));
        bowstring.SetPosition(2, new Vector3(-0.40f, -1.38f, 0));

        // Setting SCALE OF THE BOW after a bug occured in Bow Swing
        float length1 = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        float length2 = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        // k is the horizontal arm spacing divided by the left arm's horizontal distance to
        // bow_point, measured once from the starting pose. For example, spacing 1.0 and distance
        // 2.0 give k = 0.5, which Rotating uses as a sine ratio.
        k = length1 / length2;
    }

    public float angle_default;
    public float distance_defoult;

    private void Update()
    {
        if(Status_Scene.Inst.status_HP_enemy){

            // The press frame fixes pos1 for the whole drag. GetMouseButton is also true on this
            // frame, so RotateAimingBlog then runs with pos2 equal to pos1 and does nothing,
            // because the drag length is zero.
            if (Input.GetMouseButtonDown(0))
            {
                if (is_Dead) return;
                if (!isAiming)
                {
                    isAiming = true;
                }

                Vector3 p1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                pos1 = new Vector2(p1.x, p1.y);
                
            }
            if (Input.GetMouseButton(0))
            {
                if (is_Dead) return;
                if (!isAiming) return;
                Vector3 p1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                pos2 = new Vector2(p1.x, p1.y);

                RotateAimingBlog();
            }
            // Release puts the nock back at rest before LunchArrow, which fires only if the last
            // aiming frame reached the power threshold.
            if (Input.GetMouseButtonUp(0))
            {
                if (is_Dead) return;
                if (!isAiming) return;
                isAiming = false;

                bowstring.SetPosition(1, new Vector3(-0.40f, -0.10f, 0));

                LunchArrow();
            }
        }
    }

    public AudioClip[] lunching_arrow_sound;

    Vector2 fingerVector, previous_fingerVector;
    Vector2 vDistance;
    float D, deg, required_angle, power, offset, distance, angle;
    bool arrow_is_active;
    /// <summary>
    /// fingerVector runs from the current point back to the start, so the shot goes opposite to the
    /// drag. Power is the drag length capped at 6, times 142, so it ranges from 0 to 852. Below 71,
    /// which is a drag shorter than 0.5 world units, the rig is left as it is and no arrow is
    /// shown.
    /// </summary>
    private void RotateAimingBlog()
    {
        fingerVector = pos1 - pos2;
        if (previous_fingerVector == fingerVector) return;
        fingerVector.Normalize();

        vDistance = Vector2.ClampMagnitude(pos1 - pos2, 6f);
        power = vDistance.magnitude * 142;

        if (power < 71) return;

        if (!arrow_is_active)
        {
            arrow_is_active = true;
            arrow.SetActive(true);
        }
        // Moving must run first, because Rotating passes the distance it sets on to AimTips and
        // BowPower.
        Moving();
        Rotating();

        previous_fingerVector = fingerVector;
    }
    
    private void Moving()
    {
        distance = Vector2.Distance(pos1, pos2);

        if (distance > 6f) distance = 6f;

        // Arm Render Starting
        offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;

        // The arm part slides along R_arm's local y by a quarter of the draw distance, starting
        // from a rest offset tied to bow_point. For example, distance 4 moves it 1 unit, and the
        // bowstring nock moves the same quarter in -x.
        R_arm_part.localPosition = new Vector2(0, offset + distance / 4);

        if (R_arm_part.localPosition.y > 0.029f) R_arm_spr_rnd.enabled = false;
        else R_arm_spr_rnd.enabled = true;

        // Arm Render Ending
        bowstring.SetPosition(1, new Vector3(-0.40f - distance / 4.0f, -0.10f, 0));

        distance_defoult = distance;
    }
    
    private void Rotating()
    {
        // The aim angle is clamped to -60..65 degrees. The head follows it only inside -25..25 and
        // is otherwise held at a 25-degree limit.
        angle = Mathf.Atan2(fingerVector.y, fingerVector.x) * Mathf.Rad2Deg;
        // Arm angle starting
        if (angle > 65) angle = 65;
        else if (angle < -60) angle = -60;

        if (angle < 25 && angle > -25) head.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        else if (angle > 25) head.rotation = Quaternion.AngleAxis(25, Vector3.forward);
        else head.rotation = Quaternion.AngleAxis(-25, Vector3.forward);

        R_arm.rotation = Quaternion.AngleAxis(angle + 90, Vector3.forward);
        // Arm angle ending

        // Bow rotation Starting
        D = k * Mathf.Sin(angle * Mathf.Deg2Rad);
        // D and deg solve the bow triangle by the law of sines, and required_angle is its third
        // angle plus 90. For k = 0.5 and angle 30: D = 0.25, deg ≈ 14.5 and required_angle ≈
        // 225.5, so L_arm goes to about -225.5 degrees and the bow to about -104.5.
        deg = Mathf.Asin(D) * Mathf.Rad2Deg;
        required_angle = 180 - deg - angle;

        required_angle = required_angle + 90;

        L_arm.rotation = Quaternion.AngleAxis(-required_angle, Vector3.forward);
        bow.localRotation = Quaternion.Euler(new Vector3(0, 0, -(90 + deg)));
        // Bow rotation Ending
        directionVector = new Vector2(
            Mathf.Cos(angle * Mathf.Deg2Rad),
            Mathf.Sin(angle * Mathf.Deg2Rad)
        );
        AimTips.instance.ShowAimingTip(pos2, distance, directionVector, arrow.transform.position);


        angle_default = angle;

        BowPower.instance.SetPower(distance);
    }

    #region EnterExitAndStatus
    


    /// <summary>
    /// vDistance and power come from the latest RotateAimingBlog call, and directionVector from the
    /// latest Rotating call. The force is direction × length × power ÷ er, so it grows with the
    /// square of the drag: a drag of 2 gives 2 × 284 = 568 before dividing by er.
    /// </summary>
    private void LunchArrow()
    {
        arrow.SetActive(false);
        arrow_is_active = false;

        if (power < 71) return;

        // Lunching arrows Starting
        GameObject Arrow = Instantiate(bullet, arrow.transform.position, arrow.transform.rotation);
        Arrow.GetComponent<Rigidbody2D>().gravityScale = 3;
        Vector2 arrowForce = directionVector * vDistance.magnitude * power;
        Arrow.GetComponent<Rigidbody2D>().AddForce(arrowForce / er);

        Arrow.GetComponent<ArrowController>().who_shot_this_arrow = true;

        // Lunching Arrows Ending
        if (GlobalVariables.sound) AudioSource.PlayClipAtPoint(lunching_arrow_sound[Random.Range(0, lunching_arrow_sound.Length)], Vector3.zero);


        Game_Controller.Instance.Fire_strela(angle, distance, arrowForce.x, arrowForce.y);
    }

    private void ResetBowString()
    {
        bowstring.SetPosition(0, new Vector3(-0.40f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.40f, -0.10f, 0));
        bowstring.SetPosition(2, new Vector3(-0.40f, -1.38f, 0));
    }

    private void Reset_R_arm_part()
    {
        float offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0, offset);
        R_arm_spr_rnd.enabled = true;
    }
    bool status_called_kill_method = true;

    /// <summary>
    /// The guard makes this run once. It marks the player dead so Update ignores input, then resets
    /// the string and arm part and lets the part hang on its hinge. It drops the arrow and bow
    /// after a random 0.1–0.3 s and destroys this object after 2 s. In the named scene it asks
    /// Game_Controller for a new player after 4 s; that later callback does not touch this object.
    /// </summary>
    public void KillPlayer()
    {
        if (status_called_kill_method)
        {
            Game_Smile_Controller.Instance.Show_smile(false);
            Status_Scene.Inst.status_HP_player = false;

            status_called_kill_method = false;

            is_Dead = true;
            CancelInvoke("FindAngleAndPower");
            CancelInvoke("LaunchingArrow");
            // Stretching and Setting bow to its defualt look --->>>
            R_arm_part.GetComponent<Rigidbody2D>().isKinematic = false;
            R_arm_part.GetComponent<HingeJoint2D>().enabled = true;
            ResetBowString();
            R_arm_part.localPosition = new Vector2(0, -0.76f);
            R_arm_spr_rnd.enabled = true;
            // Releasing Arrow and Bow --->>>
            Invoke("ReleaseArrow", Random.Range(0.1f, 0.3f));
            Invoke("ReleaseBow", Random.Range(0.1f, 0.3f));
            // Destroying the Archer --->>>
            DG.Tweening.DOVirtual.DelayedCall(4.0f, () =>
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainGame_2")
                {
                    Game_Controller.Instance.Create_New_Player();
                }
            });
            DG.Tweening.DOVirtual.DelayedCall(2.0f, () =>
            {
                Destroy(gameObject);

                Game_Send_Massage_Controller.Instance.Kill_All_Arrow();
            });
        }
    }

    /// <summary>
    /// Unparenting lets the bow fall on its own, and copying the arm part's velocity carries the
    /// arm's motion into the fall. ReleaseArrow does the same with R_arm_part.
    /// </summary>
    private void ReleaseBow()
    {
        bow.transform.SetParent(null);
        bow.GetComponent<Rigidbody2D>().isKinematic = false;
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

    // Releasing Aroow
    private void ReleaseArrow()
    {
        arrow.transform.SetParent(null);
        arrow.GetComponent<Rigidbody2D>().isKinematic = false;
        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;
    }
#endregion
}
