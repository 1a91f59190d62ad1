/*
 * Static switches for sound, particles, vibration and first run, each starting true.
 */
using UnityEngine;


public class system_config : MonoBehaviour {

	public static bool is_voice_on = true;
	public static bool is_particle_on = true;
	public static bool is_vibration_on = true;

	public static bool is_firstTime = true;


}
