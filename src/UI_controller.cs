using UnityEngine;

public class UI_controller : MonoBehaviour {

	public GameObject UI_pause;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Only activates the panel; it neither hides it nor changes Time.timeScale.
	/// </summary>
	public void showPause(){
		UI_pause.SetActive (true);
	}

}
