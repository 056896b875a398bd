/*
 * When MainCamera_orientation is false, Awake moves the camera to z = 10 and turns it 180 degrees
 * about y.
 */
using UnityEngine;
using Assets.All_Scripts;
public class Game_Main_Camera_Controller : MonoBehaviour
{
	void Awake()
	{
		if (!Status_Scene.Inst.MainCamera_orientation)
		{
			transform.position = new Vector3(0f, 0f, 10f);
			transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}
	}
	void Start()
	{
	}
	void Update()
	{
	}
}
