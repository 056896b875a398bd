using UnityEngine;

public class ResetButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void Reset() {
		// Setting timeScale back to 1 resumes scaled time after a pause set it to 0.
		Time.timeScale = 1f;		
	}
}
