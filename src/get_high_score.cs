/*
 * Counts the displayed number up from zero to the saved HighScore in about end_second seconds,
 * looping a count sound meanwhile, then shows the exact saved value.
 */
using UnityEngine;
using UnityEngine.UI;

public class get_high_score : MonoBehaviour {

	private int highScore;
	private float end_second = 2f;
	
	private int scoreAdd;
	private int changeNum;

	private double lastTime;

	private AudioSource count;

	// Use this for initialization
	void Start () {
		highScore = PlayerPrefs.GetInt ("HighScore");
		lastTime = Time.realtimeSinceStartup;


		gameObject.AddComponent<AudioSource> ();
		count = gameObject.GetComponent<AudioSource> ();
		count.clip = Resources.Load ("Audio/score_count") as AudioClip;
		count.loop = true;
		count.playOnAwake = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Real time, unaffected by Time.timeScale.
		float delTime = Time.realtimeSinceStartup - (float)lastTime;
		// The step grows with frame time and is at least 1: HighScore 1000 and a 0.02 s frame give
		// floor(1000 / 2 * 0.02) = 10.
		changeNum = Mathf.Max(1, Mathf.FloorToInt(highScore / end_second * delTime));
		if(scoreAdd < highScore){
			if(!count.isPlaying){
				count.Play();
			}
			scoreAdd += changeNum;
			GetComponent<Text> ().text = scoreAdd.ToString();
		}else {
			count.Stop();
			GetComponent<Text> ().text = PlayerPrefs.GetInt ("HighScore").ToString ();
		}
		lastTime = Time.realtimeSinceStartup;

	}
}
