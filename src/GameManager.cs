/*
 * Menu helper that toggles the shared system_config flags, loads scenes by name and plays button
 * sounds. Start attaches and loads two AudioSources; button_sound and back_sound play them only
 * while is_voice_on is set.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class GameManager : MonoBehaviour {

    bool isInit = false;
    AudioSource buttonSound;
    AudioSource backSound;
    
    //UI with button click effect
    public void Start()
    {
        // Each Start call adds a new AudioSource, and the play methods depend on Start having run
        // first.
        buttonSound = gameObject.AddComponent<AudioSource>();
        buttonSound.clip = Resources.Load("Audio/button") as AudioClip;

        backSound = gameObject.AddComponent<AudioSource>();
        backSound.clip = Resources.Load("Audio/button_back") as AudioClip;
    }

    public void OnSettingGame(string sceneName)
    {
        Application.LoadLevel(sceneName);        
    }

	// Update is called once per frame
	void Update () {
        
	}

    public void setParticle() {
        // These flags are static and shared, so Ball_setup reads the new value on its next
        // collision.
        system_config.is_particle_on = !system_config.is_particle_on;
    }

    public void setVibration() {
        system_config.is_vibration_on = !system_config.is_vibration_on;
    }

    public void button_sound() {
        if (system_config.is_voice_on)
        {
            buttonSound.Play();
        }
    }

    public void back_sound()
    {
        if (system_config.is_voice_on)
        {
            backSound.Play();

        }
    }

    public void playsound(string soundName)
    {
        // Unlike the two methods above, this ignores is_voice_on.
        MasterAudio.PlaySoundAndForget(soundName, 1, null, 0, null);
    }
}
