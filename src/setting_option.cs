/*
 * Binds three toggles to the static flags in system_config, inverted so that a checked toggle
 * means the feature is off. Start copies the flags into the toggles; each setter reads its toggle
 * back, stores the inverse, and plays a button click only if sound is on.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

using UnityEngine.UI;

public class setting_option : MonoBehaviour {

	public GameObject BU_voice;
	public GameObject BU_praticle;
	public GameObject BU_vibration;

	bool dontSent;
	bool firstChange = true;

	// Use this for initialization
	void Awake () {
	}

	void Start () {
		BU_voice.GetComponent<Toggle>().isOn = !system_config.is_voice_on;
		BU_praticle.GetComponent<Toggle>().isOn = !system_config.is_particle_on;
		BU_vibration.GetComponent<Toggle>().isOn = !system_config.is_vibration_on;

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void setSound(){
		system_config.is_voice_on = !BU_voice.GetComponent<Toggle>().isOn;

		// Reads the just-updated flag, so switching sound off is silent and switching it on
		// clicks.
		if(system_config.is_voice_on)
			MasterAudio.PlaySoundAndForget ("button");
	}

	public void setParticle(){
		system_config.is_particle_on = !BU_praticle.GetComponent<Toggle>().isOn;
		
		if(system_config.is_voice_on)
			MasterAudio.PlaySoundAndForget ("button");
	}

	public void setVibration(){
		system_config.is_vibration_on = !BU_vibration.GetComponent<Toggle>().isOn;
		
		if(system_config.is_voice_on)
			MasterAudio.PlaySoundAndForget ("button");
	}


}
