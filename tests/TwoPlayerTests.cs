/*
 * Plays the two-player scene, where each player has their own balls, target, combo and bars, and
 * player two's names end in _p2. LitBars counts a player's active combo bars.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TwoPlayerTests : Play
{
	static int LitBars(int player) => Enumerable.Range(1, 11).Count(i => Find("bar" + player + "_" + i) != null);

	[Fact]
	public void BothPlayAtOnceFullBarsThrowErrorBallsAndTheEndNamesTheWinner()
	{
		// On a handheld both taps land in one frame; the log shows the two scores updating one
		// after the other.
		Start("2player", true);
		Do("wait 10", "tap 1 1_p2");
		Assert.Contains("P1 Score:10, P2 Score:0\n", Printed);
		Assert.Contains("P1 Score:10, P2 Score:10\n", Printed);
		Assert.Equal("2", TextOf("target"));
		Assert.Equal("2", TextOf("target_p2"));
		while (Find("bar1_11") == null)
		{
			var targets = new[] { TextOf("target"), TextOf("target_p2") + "_p2" }.Where(n => Find(n) != null);
			Do(targets.Any() ? "tap " + string.Join(" ", targets) : "wait 0.02");
		}
		int thrown = Count("wrong_p2");
		// thrown keeps the count from the last frame in which the first bar was still lit. Once
		// that bar goes out, three more error balls have been thrown to player two.
		while (Find("bar1_1") != null)
		{
			thrown = Count("wrong_p2");
			Do("wait 0.02");
		}
		Assert.Equal(thrown + 3, Count("wrong_p2"));
		WaitFor(TextOf("target"));
		// When player one alone loses, UI_wait shows while player two plays on. The end panel
		// appears only after player two loses too.
		Do("tap " + TextOf("target"), "tap wrong");
		Assert.NotNull(Find("UI_wait"));
		Assert.Null(Find("UI_end"));
		Do("tap wrong_p2", "wait 2");
		Assert.NotNull(Find("UI_end"));
		Assert.NotNull(Find("UI_win"));
		Assert.Equal(P1Score.ToString(), TextOf("UI_score"));
		Assert.Equal(Regex.Matches(Printed, @"P2 Score:(\d+)").Last().Groups[1].Value, TextOf("UI_scorep2"));
	}

	[Fact]
	public void PlayerOnesLitBarsGoOutOneEveryTwoAndAHalfSeconds()
	{
		Start("2player");
		Do("wait 5", "tap 1 2 3 4 5");
		// Five taps light two bars; one goes out 0.3 seconds later and the other within 2.5 more.
		Assert.Equal(2, LitBars(1));
		Do("wait 0.3");
		Assert.Equal(1, LitBars(1));
		Do("wait 2.5");
		Assert.Equal(0, LitBars(1));
	}

	[Fact]
	public void PlayerTwosMarkerGoesOutWithItsOwnCombo()
	{
		Start("2player");
		Do("wait 5", "tap 1_p2 2_p2 3_p2 4_p2");
		Assert.NotNull(Find("combo_p2"));
		Do("wait 0.5", "tap 1 2 3 4", "wait 0.6");
		// Player two's marker goes out when player two's combo lapses, while player one's combo is
		// still running.
		Assert.Null(Find("combo_p2"));
		Assert.NotNull(Find("combo"));
	}

	[Fact]
	public void WrongNumberTappedTwiceStillRecovers()
	{
		Start("2player");
		Do("wait 7.5", "tap wrong", "tap 3", "wait 0.1", "tap wrong", "wait 1");
		Assert.Equal("3", TextOf("3"));
	}
}
