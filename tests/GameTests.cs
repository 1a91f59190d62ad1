/*
 * Plays the one-player comet_clash scene through Host commands and checks what the game leaves
 * behind: which objects are active, their texts, the score and the printed lines such as sounds.
 * Time moves only through waits and taps, so the lengths of the waits are part of what is checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	[Fact]
	public void OnePlayerTapsInOrderUntilAnErrorBall()
	{
		Start("comet_clash");
		// After 5 seconds ball 1 is on the field; tapping it scores 10 and makes 2 the target.
		Do("wait 5", "tap 1", "wait 1");
		Assert.Equal("10", TextOf("score"));
		Assert.Equal("2", TextOf("target"));
		Assert.Null(Find("1"));
		WaitFor("wrong");
		Do("tap wrong", "wait 1.1");
		Assert.Contains("sound: dead\nvibrate\n", Printed);
		Assert.Null(Find("stage"));
		Assert.Null(Find("2"));
	}

	[Fact]
	public void ComboGivesBonusAndItsLapseBlowsUpErrorBalls()
	{
		Start("comet_clash");
		Do("wait 7.5");
		Assert.Equal(1, Count("wrong"));
		Do("tap 1 2 3 4 5 6 7");
		// Seven taps in order score 10 each plus bonuses of 6, 8, 10 and 12 from the fourth tap
		// on, 106 in all.
		Assert.Equal(70 + 6 + 8 + 10 + 12, P1Score);
		Assert.NotNull(Find("combo"));
		Do("wait 1.1");
		Assert.Contains("sound: combo_eff", Printed);
		// When the combo lapses, its sound plays, every error ball is blown up and a bomp effect
		// appears.
		Assert.Equal(0, Count("wrong"));
		Assert.NotNull(Find("bomp(Clone)"));
		Assert.Null(Find("combo"));
	}

	[Fact]
	public void WrongNumberIsMarkedAddsAnErrorBallAndLocks()
	{
		Start("comet_clash");
		Do("wait 5", "tap 3");
		// The added error ball and the wrongly tapped 3, shown with an X, make two "wrong"
		// objects. Taps are ignored until the lock ends, after which 3 shows its number again.
		Assert.Equal(2, Count("wrong"));
		Assert.Contains(Runtime.Scene(), g => g.name == "wrong" && g.GetComponentInChildren<TextMesh>().text == "X");
		Do("tap 1");
		Assert.Equal("1", TextOf("target"));
		Do("wait 0.5", "tap 1", "wait 0.3");
		Assert.Equal("2", TextOf("target"));
		Assert.Equal("3", TextOf("3"));
		Assert.Equal(1, Count("wrong"));
	}

	[Fact]
	public void RainbowClearsTheTargetOrGivesFiveHundred()
	{
		Start("comet_clash");
		Do("wait 18.1");
		// TapTargets empties the field first, so the rainbow finds no target and pays 500 or more
		// instead.
		TapTargets();
		int before = P1Score;
		Do("tap rainbow");
		Assert.Contains("sound: rainbow special", Printed);
		Assert.InRange(P1Score - before, 500, 599);
		Assert.Null(Find("rainbow"));
		Do("wait 1.1");
		WaitFor("rainbow");
		string target = TextOf("target");
		before = P1Score;
		Do("tap rainbow");
		Assert.Contains("sound: rainbow_eff", Printed);
		// With the target present, the rainbow removes it for the usual 10, and the target moves
		// on by one.
		Assert.Equal(10, P1Score - before);
		Assert.Null(Find(target));
		Assert.Equal(int.Parse(target) + 1, int.Parse(TextOf("target")));
	}

	[Fact]
	public void ThirtyBallsEndTheGame()
	{
		Start("comet_clash");
		Do("wait 30");
		Assert.Contains("fall ball- 30", Printed);
		Assert.Null(Find("stage"));
		Assert.DoesNotContain(Runtime.Scene(), g => g.name == "1" || g.name == "wrong");
	}

	[Fact]
	public void PauseStopsTimeAndSwitchesPanels()
	{
		Start("comet_clash");
		Do("wait 5", "call game_engine.pauseGame");
		Assert.Contains("sound: button_back", Printed);
		Assert.Null(Find("UI_game"));
		Assert.NotNull(Find("UI_pause"));
		int balls = Runtime.Scene().Count();
		Do("wait 5", "call game_engine.showSetting");
		// Nothing arrived while paused. showSetting shows UI_setting and its three toggles and
		// hides UI_pause, which is 4 - 1 = 3 more active objects.
		Assert.Equal(balls + 3, Runtime.Scene().Count());
		Assert.NotNull(Find("UI_setting"));
		Assert.Null(Find("UI_pause"));
		Do("call game_engine.showHighScore", "call UI_controller.showPause");
		Assert.NotNull(Find("UI_highscore"));
		Assert.NotNull(Find("UI_pause"));
		Do("call game_engine.resumeGame", "wait 2");
		Assert.Null(Find("UI_pause_option"));
		Assert.NotNull(Find("7"));
		Do("key Escape");
		Assert.NotNull(Find("UI_pause"));
		// Escape in play opens the pause panel; Escape while paused returns to the menu one frame
		// later.
		Do("key Escape", "wait 0.02");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void BannersShowOnlyWhilePausedInGame()
	{
		Start("comet_clash");
		Assert.EndsWith("banner Top: hidden\nbanner Bottom: hidden\n", Printed);
		Do("call game_engine.pauseGame");
		Assert.EndsWith("banner Top: shown\nbanner Bottom: shown\n", Printed);
		Do("call game_engine.resumeGame");
		Assert.EndsWith("banner Top: hidden\nbanner Bottom: hidden\n", Printed);
		Start("highscore");
		Assert.Contains("banner Top: destroyed\nbanner Bottom: destroyed\n", Printed);
		Assert.Contains("banner Top: shown\nbanner Bottom: shown\n", Printed);
	}

	[Fact]
	public void BallTakesAColourAndGlowsOnContact()
	{
		Start("comet_clash");
		Do("wait 1.5");
		var ball = Find("1");
		var sprite = ball.GetComponentInChildren<SpriteRenderer>().sprite.name;
		Assert.Matches("^[bgpry]_c$", sprite);
		Find("BG").transform.position = ball.transform.position + new Vector3(0, -1, 0);
		Do("collide 1 BG");
		var wall = Find("wall_effect(Clone)");
		// With BG one unit below, the contact point is halfway, 0.5 under the ball, and the normal
		// points up, so the effect is not turned. BG to the right turns it 90 degrees.
		Assert.Equal(new Vector3(ball.transform.position.x, ball.transform.position.y - 0.5f, 0), wall.transform.position);
		Assert.Equal(0, wall.transform.rotation.eulerAngles.z, 3);
		Find("BG").transform.position = ball.transform.position + new Vector3(1, 0, 0);
		Do("collide 1 BG");
		Assert.Equal(90, Runtime.Scene().Last(g => g.name == "wall_effect(Clone)").transform.rotation.eulerAngles.z, 3);
		Do("collide 1 2");
		Assert.NotNull(Find(sprite[0] + "(Clone)"));
		system_config.is_particle_on = false;
		// With particles off, neither a wall hit nor a ball hit makes a new effect.
		Do("collide 1 BG", "collide 1 2");
		Assert.Equal(2, Count("wall_effect(Clone)"));
		Assert.Equal(1, Count(sprite[0] + "(Clone)"));
	}
}
