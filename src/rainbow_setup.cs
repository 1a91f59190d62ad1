/*
 * Starts at a random spin, counts down its destroyTime lifespan in whole seconds on a child
 * TextMesh, and at zero spawns eff if particles are on, destroys itself and plays a sound.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class rainbow_setup : MonoBehaviour {

	public float startTime;

	public float destroyTime = 10f;
	public GameObject eff;
	private Vector3 effect_pos;


	// Use this for initialization
	void Start () {
		startTime = Time.time;  
		transform.Rotate (new Vector3 (0, 0, UnityEngine.Random.Range (0f, 360f)));
	}
	
	// Update is called once per frame
	void Update () {
		// With destroyTime 10 and 3.4 s elapsed, this shows floor(6.6) = 6.
		gameObject.GetComponentInChildren<TextMesh> ().text =  Mathf.Floor(destroyTime - (Time.time - startTime)).ToString();
		if(destroyTime - (Time.time - startTime) <= 0f){
			effect_pos = gameObject.transform.position;
			if(system_config.is_particle_on)
				Instantiate(eff,effect_pos,Quaternion.identity);
			Destroy (gameObject);
			MasterAudio.PlaySoundAndForget ("rainbow_timeup");
		}
	}
}
