// Stand-in for the game's score server (…/caller.php): keeps uploaded entries in memory and answers the
// form posts the game sends. Started as its own program, or by the tests through Create.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class Scoreboard
{
	public static WebApplication Create(string[] args)
	{
		var app = WebApplication.Create(args);
		var entries = new List<(string name, int score, string speak)>();
		// Answers by path alone, so a request sent through this server as a proxy lands here too.
		app.MapPost("/{folder}/caller.php", async (HttpRequest request) =>
		{
			var form = await request.ReadFormAsync();
			int.TryParse(form["score"], out int score);
			lock (entries)
			{
				switch (form["case"])
				{
					case "upload_score":
						entries.Add((form["name"], score, form["speak"]));
						return Results.Text("uploaded");
					case "get_score":
						var high = entries.OrderByDescending(e => e.score).Select(e => new { e.name, e.score, e.speak }).FirstOrDefault();
						return Results.Json(high != null ? new { high } : new object());
					case "score_order":
						return Results.Text((1 + entries.Count(e => e.score > score)).ToString());
					default:
						return Results.BadRequest();
				}
			}
		});
		return app;
	}

	public static void Main(string[] args) => Create(args).Run();
}
