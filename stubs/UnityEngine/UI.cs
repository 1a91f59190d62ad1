// Stand-in for the Unity engine's UI components (UnityEngine.UI): plain components holding the value
// that the scripts set and read; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Color color = new Color(1, 1, 1);
	}

	// Flipping isOn calls nothing: the host calls the handler, as a button would.
	public class Toggle : Component
	{
		public bool isOn;
	}
}
