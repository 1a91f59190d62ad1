/*
 * Plays short games and the high-score scene against a local best kept in PlayerPrefs. After
 * StartScoreboard there is also a score server, seeded with the given requests and read back with
 * Post. Which end panels show depends on how the new score compares with the kept best and with
 * the world's first.
 */
using UnityEngine;
using Xunit;

public class ScoreTests : Play
{
	[Fact]
	public void FirstGameIsTheBestAndFirstInTheWorld()
	{
		StartScoreboard();
		PlayOneGame(2);
		Assert.Equal(20, PlayerPrefs.GetInt("HighScore"));
		// The first score ever is both the local best and the world's first, so the new-record and
		// say-something panels show instead of the end panel.
		Assert.Contains("Universal NO.1", Printed);
		Assert.NotNull(Find("UI_newrecord"));
		Assert.NotNull(Find("UI_saysome"));
		Assert.Null(Find("UI_end"));
		Assert.Equal("20", TextOf("UI_score"));
	}

	[Fact]
	public void NameAndWordAreSentAndOpenTheScoreScreens()
	{
		StartScoreboard();
		PlayOneGame(2);
		// uh_speak sends the typed name and word; the high-score scene then opens showing them,
		// with the rank " 1 st".
		Do("type name Ann", "type speak so fast", "call game_engine.uh_speak", "wait 2.5");
		Assert.Equal("highscore", Application.loadedLevelName);
		Assert.Equal("20", TextOf("best"));
		Assert.Equal("Ann", TextOf("world_name"));
		Assert.Equal("20", TextOf("world_score"));
		Assert.Equal("so fast", TextOf("world_speak"));
		Assert.Equal(" 1 st", TextOf("my_rank"));
	}

	[Fact]
	public void EmptyNameAndWordUploadAndStay()
	{
		StartScoreboard();
		PlayOneGame(2);
		Do("call game_engine.uh_speak", "wait 0.1");
		// An empty name and word still upload the score, but the game scene stays open.
		Assert.Equal("comet_clash", Application.loadedLevelName);
		Assert.Contains("{\"name\":\"\",\"score\":20", Post("case=get_score"));
	}

	[Fact]
	public void NewBestWithoutTheServerShowsTheEnd()
	{
		// Without a scoreboard, a new best is still kept and shown on the end panel.
		PlayOneGame(2);
		Assert.Equal(20, PlayerPrefs.GetInt("HighScore"));
		Assert.NotNull(Find("UI_end"));
		Assert.Equal("20", TextOf("UI_score_high"));
	}

	[Fact]
	public void ScoreBelowTheKeptBestShowsTheBest()
	{
		StartScoreboard();
		PlayerPrefs.SetInt("HighScore", 500);
		PlayOneGame(2);
		Assert.Equal(500, PlayerPrefs.GetInt("HighScore"));
		Assert.NotNull(Find("UI_end"));
		Assert.Equal("500", TextOf("UI_score_high"));
		Assert.Null(Find("UI_newrecord"));
		// A score below the kept best is not uploaded, so the server still returns "{}".
		Assert.Equal("{}", Post("case=get_score"));
	}

	[Fact]
	public void NewBestBelowTheWorldsFirstIsShownAndUploaded()
	{
		StartScoreboard("case=upload_score&score=900&name=Bo&speak=hi");
		PlayOneGame(2);
		Assert.NotNull(Find("UI_end"));
		Assert.NotNull(Find("UI_newrecord"));
		Assert.Null(Find("UI_endscore"));
		Assert.Equal("20", TextOf("UI_score_high"));
		// 900 stays the world's first, so the end panel shows with the new-record mark; a score of
		// 10 ranks third, behind 900 and the uploaded 20.
		Assert.Equal("3", Post("case=score_order&score=10"));
	}

	[Fact]
	public void WorldBestScreenShowsTheFirstAndTheKeptBestsRank()
	{
		StartScoreboard("case=upload_score&score=300&name=Ann&speak=hey", "case=upload_score&score=100&name=Bo&speak=yo");
		PlayerPrefs.SetInt("HighScore", 200);
		Start("highscore");
		Do("wait 0.1");
		Assert.Equal("Ann", TextOf("world_name"));
		Assert.Equal("300", TextOf("world_score"));
		Assert.Equal("hey", TextOf("world_speak"));
		// The kept best of 200 falls between 300 and 100, so it ranks second.
		Assert.Equal(" 2 nd", TextOf("my_rank"));
		Do("call universe_high.ISetData", "wait 0.1");
		Assert.Contains("\"name\":\"Player\",\"score\":32056,\"speak\":\"EASY!\"", Post("case=get_score"));
	}

	[Fact]
	public void LocalBestCountsUpWithALoopingSound()
	{
		PlayerPrefs.SetInt("HighScore", 1000);
		Start("highscore");
		Do("wait 0.5");
		Assert.InRange(int.Parse(TextOf("best")), 1, 999);
		Do("wait 2");
		Assert.Equal("1000", TextOf("best"));
		// The counting sound loops but is printed only once.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Printed, "sound: score_count"));
	}
}
