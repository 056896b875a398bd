/*
 * Animates the remote opponent's archer from network messages. SetHands stores each received angle
 * and draw distance, and Update lerps from the previous pose to the new one over 0.16 s, counted
 * from MultiplayerController.lastUpdateTime. RotateHandsAndBow then poses the head, arms, bow and
 * string. SetLanchArrow fires a mirrored arrow and freezes the pose until the next aim message.
 * KillEnemy turns the archer into a ragdoll, drops the bow and arrow, destroys the archer after 3
 * s and spawns a new one after 5 s in "MainGame_2".
 */
using UnityEngine;
using DG.Tweening;




using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SceneManagement;

using Assets.All_Scripts;


public class Game_EnemyReceiver : MonoBehaviour
{

    public static Game_EnemyReceiver Instance { get; private set; }


    public Transform   R_arm, L_arm, R_arm_part, head, L_arm_part, bow, bow_point;
    Vector2            pos1, pos2, directionVector;
    public SpriteRenderer R_arm_spr_rnd;
    public LineRenderer   bowstring;
    /// <summary>
    /// Ratio used by the sine rule in RotateHandsAndBow: arms 2 apart horizontally, with the left
    /// arm 4 from the bow point, give 0.5.
    /// </summary>
    float              k;

    public GameObject arrow,bullet;
    Transform target;

    float previousAngle;
    float angle = 0;
    float power;
    float previousDistance;

    private float startTime;

    float offset, distance;

    bool is_Dead;

    float _timePerUpdate = 0.16f;

    float a_transmitter_LOC;
    float d_transmitter_LOC;

    /// <summary>
    /// Stays false until the first SetHands call, so Update does nothing before any aim data
    /// arrives; LaunchingArrow sets it back to false.
    /// </summary>
    bool test = false;



    /// <summary>
    /// Cleared once by KillEnemy; it blocks a second kill and also stops Update from posing the
    /// hands.
    /// </summary>
    private bool status_called_kill_method = true;


    public AudioClip[] lunching_arrow_sound;


    private bool status_rotete_hand_for_fire = true;



    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        float distanceOne = Mathf.Abs(R_arm.transform.position.x - L_arm.transform.position.x);
        float distanceTwo = Mathf.Abs(L_arm.transform.position.x - bow_point.transform.position.x);
        k = distanceOne / distanceTwo;

        target =  GameObject.FindGameObjectWithTag("Player").transform;

        angle = 0;

        bowstring.SetVertexCount(3);
        bowstring.sortingOrder = 3;
    }

    void Update()
    {
    
        // Fraction of the 0.16 s window since the last packet: 0.08 s gives 0.5, halfway between
        // the previous and new pose. Past 1 the pose stays where it was last set.
        float lerp_rate = (Time.time -  MultiplayerController.Instance.lastUpdateTime) / _timePerUpdate;

        if (!test)
            return;

        if (lerp_rate <= 1)
        {
            angle = Mathf.Lerp(previousAngle, a_transmitter_LOC, lerp_rate);
            distance = Mathf.Lerp(previousDistance, d_transmitter_LOC, lerp_rate);


            if (status_rotete_hand_for_fire && status_called_kill_method)
            {
                RotateHandsAndBow(angle, -distance);
            }
        }



    }


    public void SetHands(float a_transmitter, float d_transmitter)
    {

        test = true;

        arrow.SetActive(true);

        // The current interpolated pose becomes the start of the next lerp, so a packet that
        // arrives mid-lerp continues from where the hands already are.
        previousAngle = angle;
        previousDistance = distance;

        // The angle is negated because this archer faces the other way.
        a_transmitter_LOC = -a_transmitter;
        d_transmitter_LOC = d_transmitter;

    }

    public void SetLanchArrow(float a_transmitter, float d_transmitter, float force_x, float force_y)
    {

        status_rotete_hand_for_fire = false;

        // Angle, distance and horizontal force are negated to mirror the sender's shot.
        LaunchingArrow(-a_transmitter, -d_transmitter, new Vector2(-force_x, force_y));

    }


    void RotateHandsAndBow(float a, float d)
    {
        if (is_Dead)
        {
            return;
        }
        // The head follows the aim angle but is held within ±25 degrees.
        if (a < 25f && a > -25f)
        {
            head.rotation = Quaternion.AngleAxis(a, Vector3.forward);
        }
        else
            if (a > 25f)
            head.rotation = Quaternion.AngleAxis(25f, Vector3.forward);
        else
            head.rotation = Quaternion.AngleAxis(-25f, Vector3.forward);



        R_arm.rotation = Quaternion.AngleAxis(a-90, Vector3.forward);

        // Asin requires |k·sin(a)| ≤ 1. Example: k 0.5 and a 30 give 0.25, so angleN is about 14.5
        // and angleK is 180−14.5−30−90 = 45.5, which turns the left arm to −45.5.
        float lineADistance_1 = k * Mathf.Sin(a * Mathf.Deg2Rad);
        float angleN = (Mathf.Asin(lineADistance_1)) * Mathf.Rad2Deg;
        float angleK = 180f - angleN - a;
        angleK = angleK - 90;
        L_arm.rotation = Quaternion.AngleAxis(-angleK, Vector3.forward);

        offset = R_arm.InverseTransformPoint(bow_point.position).y+1.607f;
        // The drawing hand is pulled back by a quarter of the draw distance; above local y 0.029
        // its sprite is hidden.
        R_arm_part.localPosition = new Vector2(0f, offset + (-d / 4));
        if (R_arm_part.localPosition.y > 0.029f)
        {
            R_arm_spr_rnd.enabled = false;
        }
        else
        {
            R_arm_spr_rnd.enabled = true;
        }    

        bow.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -(90+angleN)));

        // The middle string vertex follows the draw: a d of −2 moves it from x −0.4 to −0.9.
        bowstring.SetPosition(1, new Vector3(-0.4f + d / 4, 0.1f, 0));

    }

    void LaunchingArrow(float a, float d, Vector2 f)
    {
        if (is_Dead)
        {
            return;
        }

        arrow.SetActive(false);
        RotateHandsAndBow(a, d);
        GameObject temp_bullet;

        // The fired copy takes the held arrow's pose, which RotateHandsAndBow has just set to the
        // final angle.
        temp_bullet = Instantiate(bullet, arrow.transform.position, arrow.transform.rotation);

        temp_bullet.GetComponent<Rigidbody2D>().AddForce(f);
        if (GlobalVariables.sound)
            AudioSource.PlayClipAtPoint(lunching_arrow_sound[Random.Range(0, lunching_arrow_sound.Length)], Vector3.zero);
        ResetBowString();

        test = false;
        status_rotete_hand_for_fire = true;
    }


    void ResetBowString()
    {
        bowstring.SetPosition(0, new Vector3(-0.4f, 1.38f, 0));
        bowstring.SetPosition(1, new Vector3(-0.4f, 0.1f, 0));
        bowstring.SetPosition(2, new Vector3(-0.4f, -1.38f, 0));
    }

    void Reset_R_arm_part()
    {
        float temp_offset = R_arm.InverseTransformPoint(bow_point.position).y + 1.607f;
        R_arm_part.localPosition = new Vector2(0f, temp_offset);
        R_arm_spr_rnd.enabled = true;
    }






    public void KillEnemy()
    {
        if(status_called_kill_method)
        {
            Game_Smile_Controller.Instance.Show_smile(true);

            status_called_kill_method = false;

            // The dead flag and pose reset wait 0.3 s; meanwhile the arm is made non-kinematic and
            // hinged so it falls under physics.
            DOVirtual.DelayedCall(0.3f, delegate
            {
                is_Dead = true;
                ResetBowString();
                Reset_R_arm_part();
            });

            CancelInvoke("FindAngleAndPower");
            CancelInvoke("LaunchingArrow");
            R_arm_part.GetComponent<Rigidbody2D>().isKinematic = false;
            R_arm_part.GetComponent<HingeJoint2D>().enabled = true;
            ResetBowString();
            R_arm_part.localPosition = new Vector2(0f, -0.76f);
            R_arm_spr_rnd.enabled = true;

            // Arrow and bow detach at random moments within 0.1–0.3 s, each taking the velocity of
            // the arm part it hangs from.
            Invoke("ReleaseArrow", Random.Range(0.1f, 0.3f));
            Invoke("ReleaseBow", Random.Range(0.1f, 0.3f));

            // DOVirtual delayed calls are not tied to this object, so this 5 s call still runs
            // after the 3 s call has destroyed it. It raises the enemy health flag and spawns a
            // replacement only in "MainGame_2".
            DOVirtual.DelayedCall(5f, delegate
            {
                Status_Scene.Inst.status_HP_enemy = true;

                if (SceneManager.GetActiveScene().name == "MainGame_2")
                {
                    Game_Controller.Instance.Create_New_Enemy();
                }

            });


            DOVirtual.DelayedCall(3f, delegate
            {

                // The health flag stays lowered for the 2 s between removal and respawn.
                Status_Scene.Inst.status_HP_enemy = false;

                Destroy(this.gameObject);

                Game_Send_Massage_Controller.Instance.Kill_All_Arrow();

            });



        }


    }




    void PauseGame()
    {
        Time.timeScale = 0.2f;
    }

    void ReleaseBow()
    {
        bow.transform.SetParent(null);
        bow.GetComponent<Rigidbody2D>().isKinematic = false;
        bow.GetComponent<Rigidbody2D>().velocity = L_arm_part.GetComponent<Rigidbody2D>().velocity;

    }

    void ReleaseArrow()
    {
        arrow.transform.SetParent(null);
        arrow.GetComponent<Rigidbody2D>().isKinematic = false;
        arrow.GetComponent<Rigidbody2D>().velocity = R_arm_part.GetComponent<Rigidbody2D>().velocity;
    }

}
