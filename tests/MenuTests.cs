/*
 * Checks the menu scene: button sounds and the settings they follow, the setting toggles, the
 * fading image, the mover and the changeTxt counter.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MenuClicksFollowVoiceAndOpensScenes()
	{
		Start("menu");
		Do("call GameManager.button_sound", "call GameManager.back_sound", "call GameManager.playsound create");
		Assert.Contains("sound: button\nsound: button_back\nsound: create\n", Printed);
		system_config.is_voice_on = false;
		Clear();
		Do("call GameManager.button_sound", "call GameManager.setParticle", "call GameManager.setVibration");
		// With voice off, no sound line is printed at all.
		Assert.DoesNotContain("sound", Printed);
		Assert.False(system_config.is_particle_on);
		Assert.False(system_config.is_vibration_on);
		Do("call GameManager.OnSettingGame 2player");
		Assert.Equal("2player", Application.loadedLevelName);
		Assert.NotNull(Find("pivot_2b"));
	}

	[Fact]
	public void SettingTogglesOpenInvertedAndWriteBack()
	{
		// The toggles open showing the opposite of each setting, so particle off opens as on. A
		// toggle followed by its set call writes the inverse back.
		system_config.is_particle_on = false;
		Start("menu");
		bool On(string name) => Find(name).GetComponent<Toggle>().isOn;
		Assert.False(On("voice"));
		Assert.True(On("particle"));
		Do("toggle voice", "call setting_option.setSound", "toggle particle", "call setting_option.setParticle");
		Assert.False(system_config.is_voice_on);
		Assert.True(system_config.is_particle_on);
		Assert.DoesNotContain("sound: button", Printed);
		Do("toggle voice", "call setting_option.setSound", "toggle vibration", "call setting_option.setVibration");
		Assert.True(system_config.is_voice_on);
		Assert.False(system_config.is_vibration_on);
		Assert.Contains("sound: button\nsound: button\n", Printed);
	}

	[Fact]
	public void FadingImageGoesBackAndForth()
	{
		Start("menu");
		float min = 1, max = 0;
		for (int i = 0; i < 100; i++)
		{
			Do("wait 0.02");
			float alpha = Find("fade").GetComponent<Image>().color.a;
			min = System.Math.Min(min, alpha);
			max = System.Math.Max(max, alpha);
		}
		// Over 2 seconds the alpha reaches both ends, near 0 and near 1.
		Assert.InRange(min, 0, 0.05f);
		Assert.InRange(max, 0.95f, 1);
	}

	[Fact]
	public void MoverFollowsTheClick()
	{
		Start("menu");
		// No objects are named 1 or 2, so the tap is the world point (1, 2). Half a second later
		// the mover is still on its way up from y -3, and 3 seconds after that it has arrived.
		Do("tap 1 2", "wait 0.5");
		Assert.InRange(Find("mover").transform.position.y, -2.6f, 0);
		Do("wait 3");
		Assert.Equal("(1.00, 2.00, 0.00)", Find("mover").transform.position.ToString());
	}

	[Fact]
	public void ChangeTxtCountsUpToItsTarget()
	{
		Start("menu");
		var score = new GameObject("score");
		score.AddComponent<Text>();
		score.AddComponent<changeTxt>().targetNum = 1000;
		Do("wait 0.5");
		Assert.InRange(int.Parse(TextOf("score")), 1, 999);
		Do("wait 1");
		Assert.Equal("1000", TextOf("score"));
	}
}
