// Stand-in for the game's online highscore server (highscore.php), which can't be reached from
// here: it keeps posted scores in memory and answers on 127.0.0.1, port from the first argument
// (5080 by default). The game's own URL is kept; requests reach this server as their HTTP proxy.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class HighscoreServer
{
	public static WebApplication Start(int port)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls("http://127.0.0.1:" + port);
		WebApplication app = builder.Build();
		var scores = new List<(string name, int score, string avatar, string level)>();

		// The best scores first, at most limit of them.
		app.MapGet("/p4/br/highscore.php", (int? limit) =>
		{
			lock (scores)
			{
				var best = scores.OrderByDescending(s => s.score).Take(limit ?? 10).Select(s => new { s.name, s.score });
				return Results.Json(new { highscores = best.ToArray() });
			}
		});

		// Stores one score from the form fields avatar, name, score and level.
		app.MapPost("/p4/br/highscore.php", async (HttpRequest request) =>
		{
			IFormCollection form = await request.ReadFormAsync();
			if (!int.TryParse(form["score"], out int score) || string.IsNullOrEmpty(form["name"]))
				return Results.BadRequest("name and a whole number score are needed");
			lock (scores)
				scores.Add((form["name"], score, form["avatar"], form["level"]));
			return Results.Json(new { stored = true, name = form["name"].ToString(), score });
		});

		app.Start();
		return app;
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
		WebApplication app = Start(port);
		Console.WriteLine("Highscore server on http://127.0.0.1:" + port);
		app.WaitForShutdown();
	}
}
