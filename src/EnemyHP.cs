/*
 * Holds an enemy's hit points and turns the body into a ragdoll on death. Awake stores this object
 * as the static Instance and freezes the rotation of every child Rigidbody2D. TakeDamage lowers hp
 * and updates the UI bar. The first time hp reaches zero or below, it sets scores, calls Dead
 * (which unfreezes the bodies and calls the receiver's KillEnemy) and reports the death to
 * Game_Controller. Kill_all_arrow sets hp back to 4.
 */
using UnityEngine;

public class EnemyHP : MonoBehaviour
{
	public Rigidbody2D[] rgd_bodies;
	public Game_EnemyReceiver game_enemy_receiver;
	public float hp;
	public AudioClip head_shot_sound;
	public AudioClip[] impact_sounds;
	public AudioClip[] dead_sounds;
	public ParticleSystem plus_1;
	public Rigidbody2D body_rgd;
	/// <summary>
	/// Cleared on death, so any later hit changes neither hp nor the UI.
	/// </summary>
	bool status_dead_one = true;
	public static EnemyHP Instance { get; private set; }
	void Awake()
	{
		Instance = this;
		rgd_bodies = GetComponentsInChildren<Rigidbody2D>();
		for (int i = 0; i < rgd_bodies.Length; i++)
		{
			rgd_bodies[i].freezeRotation = true;
		}
	}
	void Start()
	{
	}
	public void TakeDamage(float damage)
	{		
		if (status_dead_one)
		{
			hp -= damage;
			// A damage of exactly 2 moves the bar by 0.5. Any other value moves it by 1.
			if (damage == 2f)
			{
				Game_UI_Button_Controller.Instance.Change_Live_Scrol(true, 0.5f);
			}
			else
			{
				Game_UI_Button_Controller.Instance.Change_Live_Scrol(true, 1f);
			}
			if (hp <= 0f)
			{
				status_dead_one = false;
				// Which side's score is set follows the scene's camera orientation flag.
				if (Assets.All_Scripts.Status_Scene.Inst.MainCamera_orientation)
				{
					Game_UI_Button_Controller.Instance.Set_Scores(true);
				}
				else
				{
					Game_UI_Button_Controller.Instance.Set_Scores(false);
				}
				Dead();
				Debug.Log("Отправил сообщение !!!");
				Game_Controller.Instance.Send_Dead_Enemy(); 
			}
		}
	}
	void Dead()
	{		
		for (int i = 0; i < rgd_bodies.Length; i++)
		{
			rgd_bodies[i].freezeRotation = false;
		}
		body_rgd.isKinematic = false;
		game_enemy_receiver.KillEnemy();
		Vector2 pos = new Vector2(transform.position.x, transform.position.y + 6f);
		Object.Instantiate(plus_1, pos, plus_1.transform.rotation);
		PlayDeadSounds();
	}
	public void PlayImpactSound(int type)
	{
		if (GlobalVariables.sound)
		{
			// Type 1 plays the head shot sound and type 2 a random impact sound; any other type
			// plays nothing. Each clip plays at the world origin.
			if (type == 1)
			{
				AudioSource.PlayClipAtPoint(head_shot_sound, Vector3.zero);
			}
			else if (type == 2)
			{
				AudioSource.PlayClipAtPoint(impact_sounds[UnityEngine.Random.Range(0, impact_sounds.Length)], Vector3.zero);
			}
		}
	}
	void PlayDeadSounds()
	{
		if (GlobalVariables.sound)
		{
			AudioSource.PlayClipAtPoint(dead_sounds[UnityEngine.Random.Range(0, dead_sounds.Length)], Vector3.zero);
		}
	}
	void OnEnable()
	{
		Game_Send_Massage_Controller.Kill_all_arrow += Restart_HP;
	}
	 
	void OnDisable()
	{
		Game_Send_Massage_Controller.Kill_all_arrow -= Restart_HP;
	}
	void Restart_HP()
	{
		hp = 4f;
	} 
}
