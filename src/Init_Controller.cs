/*
 * On first run, Awake stores invitation = 1 in PlayerPrefs. On later runs it loads the stored
 * value into GlobalVariables. Start loads MainMenu after three seconds.
 */
using DG.Tweening;
using UnityEngine;

public class Init_Controller : MonoBehaviour
{ 
	private static TweenCallback tj;	
	void Awake()
	{
		if (!PlayerPrefs.HasKey("invitation"))
		{
			PlayerPrefs.SetInt("invitation", 1);
		}
		else
		{
			GlobalVariables.invitation = GlobalVariables.GetBool("invitation");
		}
	}
	void Start()
    {
		DOVirtual.DelayedCall(3f, delegate
		{
			SELNONO_ScenesLoader.Instance.Load_Scene("MainMenu", false);
		});
	}
}
