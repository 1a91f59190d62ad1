using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a scene of the example afresh, as a new start of the game, and plays it through the
// example's commands; it reads what the scripts printed and what the scene shows.
public abstract class Play : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	WebApplication scoreboard;

	protected Play()
	{
		Console.SetOut(output);
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
		system_config.is_voice_on = system_config.is_particle_on = system_config.is_vibration_on = true;
		Time.timeScale = 1;
		UnityEngine.Random.InitState(7);
		HttpClient.DefaultProxy = new WebProxy();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		scoreboard?.DisposeAsync().AsTask().Wait();
		File.Delete(PlayerPrefs.path);
	}

	protected static void Start(string scene, bool handheld = false) => Host.Start(scene, handheld);

	protected static void Do(params string[] commands)
	{
		foreach (var command in commands)
			Host.Do(command);
	}

	protected string Printed => output.ToString();
	protected void Clear() => output.GetStringBuilder().Clear();
	protected int P1Score => int.Parse(Regex.Matches(Printed, @"P1 Score:(\d+)").Last().Groups[1].Value);
	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static string TextOf(string name) => Find(name).GetComponent<Text>()?.text ?? Find(name).GetComponentInChildren<TextMesh>().text;
	protected static int Count(string name) => Runtime.Scene().Count(g => g.name == name);

	protected void WaitFor(string name)
	{
		while (Find(name) == null)
			Do("wait 0.02");
	}

	// Taps the current target number of player 1 while it is on the field.
	protected void TapTargets()
	{
		while (Find(TextOf("target")) != null)
			Do("tap " + TextOf("target"));
	}

	// A one-player game: taps up to the given number, then an error ball.
	protected void PlayOneGame(int upTo)
	{
		Start("comet_clash");
		Do("wait 5");
		for (int i = 1; i <= upTo; i++)
			Do("tap " + i);
		WaitFor("wrong");
		Do("tap wrong", "wait 2.5");
	}

	// The stand-in scoreboard on a free port of this machine, reached as the proxy of the game's requests.
	protected void StartScoreboard(params string[] forms)
	{
		scoreboard = Scoreboard.Create(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
		scoreboard.StartAsync().Wait();
		HttpClient.DefaultProxy = new WebProxy(scoreboard.Urls.First());
		foreach (var form in forms)
			Post(form);
	}

	protected string Post(string form)
	{
		using var client = new HttpClient();
		return client.PostAsync(scoreboard.Urls.First() + "/x/caller.php", new StringContent(form, null, "application/x-www-form-urlencoded"))
			.Result.Content.ReadAsStringAsync().Result;
	}
}
