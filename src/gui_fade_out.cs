using UnityEngine;
using UnityEngine.UI;



public class gui_fade_out : MonoBehaviour {
	/// <summary>
	/// Seconds for one leg of the cycle; must be above zero.
	/// </summary>
	public float fadeTime;
	public Image item;
	public Color startColor;
	public Color ColorToFade;
	Color currentColor;

	void Start () {
		// Captured once, so every cycle blends from the image's colour at startup.
		currentColor = item.GetComponent<Image>().color;
	}
	
	// Update is called once per frame
	void Update () {
		// "t" will ping-pong 0 &  fadeTime
		float  t = Mathf.PingPong(Time.time, fadeTime)/fadeTime;
		// use "t" to lerp the colours
		item.GetComponent<Image>().color = Color.Lerp(currentColor,  ColorToFade, t);

	}
}
