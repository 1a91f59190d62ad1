// Stand-in for the Master Audio plug-in (DarkTonic.MasterAudio): plays a named sound by printing its name.
namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		public static void PlaySoundAndForget(string sType, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0, string variationName = null) =>
			System.Console.WriteLine("sound: " + sType);
	}
}
