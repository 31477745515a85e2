// Stand-in for Google's reCAPTCHA server: POST /token plays the widget, POST /recaptcha/api/siteverify checks a token once.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ReCaptchaSiteVerify
{
	public static class SiteVerifyServer
	{
		public static WebApplication Build(string[] args)
		{
			var app = WebApplication.CreateBuilder(args).Build();
			var secret = app.Configuration["Secret"];
			var used = new ConcurrentDictionary<string, bool>();

			app.MapPost("/token", () =>
			{
				var token = Guid.NewGuid().ToString("N");
				used[token] = false;
				return token;
			});

			app.MapPost("/recaptcha/api/siteverify", async (HttpRequest request) =>
			{
				var form = await request.ReadFormAsync();
				string token = form["response"].ToString();
				// Tokens never expire here; Google's lapse after two minutes.
				string? error = form["secret"] != secret ? "invalid-input-secret"
					: !used.ContainsKey(token) ? "invalid-input-response"
					: !used.TryUpdate(token, true, false) ? "timeout-or-duplicate"
					: null;
				// hostname echoes this request's host; Google reports the site that served the
				// challenge.
				return Results.Json(error is null
					? new Dictionary<string, object> { ["success"] = true, ["challenge_ts"] = DateTime.UtcNow.ToString("o"), ["hostname"] = request.Host.Host }
					: new Dictionary<string, object> { ["success"] = false, ["error-codes"] = new[] { error } });
			});
			return app;
		}

		public static void Main(string[] args)
		{
			Build(args).Run();
		}
	}
}
