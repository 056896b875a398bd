/*
 * Shows a Fire or Wait countdown panel. Set_Task_Wait sets the label, colour and fire flag, then
 * starts Wait. Wait fills the scrollbar over 4 seconds for Fire or 5 for Wait, resets it and
 * destroys this object. Kill_all_arrow destroys the object immediately.
 */
using System.Collections;
using Assets.All_Scripts;
using UnityEngine;
using UnityEngine.UI;

public class Game_Sh_Wa_Obj : MonoBehaviour
{
	[SerializeField]
	Scrollbar Shoot_or_Wait;
	[SerializeField]
	Text text_wait;
	[SerializeField]
	Image image_wait;
	float next_size;
	bool status_acces_fire;
	public void Start_Status(bool st)
	{
		Debug.Log("Создался новый обект для ожидания ");
		Set_Task_Wait(st);
	}
	public void Set_Task_Wait(bool ver)
	{
		if (ver)
		{
			text_wait.text = "Fire";
			image_wait.color = Color.green;
			status_acces_fire = true;
		}
		else
		{
			text_wait.text = "Wait";
			image_wait.color = Color.red;
			status_acces_fire = false;
		}
		StartCoroutine(Wait(ver));
	}
	IEnumerator Wait(bool st)
	{
		float time = st ? 4f : 5f;
		Debug.Log("hhijtimer" + time);
		// The time is split into 100 steps of 0.01 size each. For example, 4 seconds gives one
		// step every 0.04 s.
		float step_time = time / 100f;
		for (int i = 0; i < 100; i++)
		{
			yield return new WaitForSeconds(step_time);
			next_size = Shoot_or_Wait.size;
			// The loop stops early only when adding 0.01 gives exactly 1f. Otherwise it runs all
			// 100 steps.
			if ((next_size += 0.01f) != 1f)
			{
				Shoot_or_Wait.size += 0.01f;
				continue;
			}
			Shoot_or_Wait.size = 1f;
			break;
		}
		if (status_acces_fire && Shoot_or_Wait.size >= 0.99f && Status_Scene.Inst.status_first_shot_after_dead)
		{
			Debug.Log("Отправил сообщение из обекта который должен будет удален смене");
		}
		next_size = 0f;
		Shoot_or_Wait.size = 0f;		
		status_acces_fire = false;
		Destroy_this_obj();
	}
	public void Destroy_this_obj()
	{
		Debug.Log("  ---- 3  ---- Образец удален");
		Object.Destroy(gameObject);
	}
	void OnEnable()
	{
		Game_Send_Massage_Controller.Kill_all_arrow += Kill_arrow;
	}
	 
	void OnDisable()
	{
		Game_Send_Massage_Controller.Kill_all_arrow -= Kill_arrow;
	}
	void Kill_arrow()
	{
		Destroy_this_obj();
	} 
}
