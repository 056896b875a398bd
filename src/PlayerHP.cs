/*
 * Tracks a player's hit points, updates the lives bar on each hit and turns the character into a
 * ragdoll on death. Awake freezes rotation on every child Rigidbody2D. TakeDamage sends a death
 * confirmation once hp reaches zero. Call_Dead_INET updates the scores and runs Dead, which
 * unfreezes the bodies, notifies the sender and plays a death sound. The Kill_all_arrow event
 * resets hp to 4.
 */
using UnityEngine;
using DG.Tweening;
using Assets.All_Scripts;

public class PlayerHP : MonoBehaviour {

	// ссылки на объекты ragdoll
	public Rigidbody2D[]	rgd_bodies;
	public Game_PlayerSender game_player_sender;

	public float	hp;

	public AudioClip head_shot_sound;
	public AudioClip[] impact_sounds;
	public AudioClip[] dead_sounds;

	// ссылка на выткидываемый объект ragdoll
	public Rigidbody2D body_rgd; 

	public static PlayerHP Instance { get; private set;}

	void Awake () {
		Instance = this;
		rgd_bodies = GetComponentsInChildren<Rigidbody2D>();
		for (int i = 0; i < rgd_bodies.Length; i++)
			rgd_bodies[i].freezeRotation = true;
	}

	// Use this for initialization
	void Start () {

	}

	// входящий урон
	public void TakeDamage(float damage){
		hp -= damage;

		// A damage of exactly 2 shrinks the lives bar by half a step, and any other amount by a
		// full step.
		if (damage==2) {
			Game_UI_Button_Controller.Instance.Change_Live_Scrol (false,0.5f);
		} else {
			Game_UI_Button_Controller.Instance.Change_Live_Scrol (false,1);
		}
		if (hp <= 0) {
			Status_Scene.Inst.status_first_shot_after_dead = false; //обнуляем.
			// The confirmation goes out 0.3 seconds later, and only if body_rgd is still
			// kinematic, meaning Dead has not yet released it; the true argument makes the delay
			// ignore time scale.
			DOVirtual.DelayedCall(0.3f, () => {
					if (body_rgd.isKinematic){
							Game_Controller.Instance.Send_Confirmation_Dead();
					}
			},true);
		}
	}

	public void Call_Dead_INET(){
		Status_Scene.Inst.status_first_shot_after_dead = false; //обнуляем.
		Game_UI_Button_Controller.Instance.Change_Live_Scrol (false,1);
		if (Status_Scene.Inst.MainCamera_orientation) {
			Game_UI_Button_Controller.Instance.Set_Scores(false); 
		}else{
				Game_UI_Button_Controller.Instance.Set_Scores(true); 
		}
				Dead(); 
	}

	void Dead(){
						for (int i = 0; i < rgd_bodies.Length; i++) //this takes ragdoll away
								rgd_bodies[i].freezeRotation = false;
						body_rgd.isKinematic = false;

						if (game_player_sender != null)
								game_player_sender.KillPlayer ();

						PlayDeadSounds ();
	} 

	public void PlayImpactSound(int type)
	{
		if(GlobalVariables.sound)
		{
			switch(type)
			{
			case 1:
				AudioSource.PlayClipAtPoint(head_shot_sound, Vector3.zero);
				break;
			case 2:
				// The integer overload of Random.Range excludes its upper bound, so every clip in
				// the array can be picked.
				AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
				break;
			}
		}
	}

	void PlayDeadSounds()
	{
		if(GlobalVariables.sound)
			AudioSource.PlayClipAtPoint(dead_sounds[Random.Range(0,dead_sounds.Length)], Vector3.zero);
	}
		
	void OnEnable(){
		Game_Send_Massage_Controller.Kill_all_arrow += Restart_HP;
	}
	void OnDisable(){
		Game_Send_Massage_Controller.Kill_all_arrow -= Restart_HP;
	}
	void Restart_HP(){
		hp = 4;
	}
}
