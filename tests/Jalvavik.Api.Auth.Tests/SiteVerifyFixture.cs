/*
 * Starts the verify server once per test class on a loopback port chosen by the OS, and shares its
 * address, secret and a helper that fetches fresh tokens.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using ReCaptchaSiteVerify;
using Xunit;

namespace Jalvavik.Api.Auth.Tests
{
	/// <summary>
	/// Runs the reCAPTCHA stand-in on a free loopback port
	/// </summary>
	public sealed class SiteVerifyFixture : IAsyncLifetime
	{
		public const string Secret = "test-secret";

		/// <summary>
		/// Port 0 lets the OS pick a free port; Url is read only after InitializeAsync has started
		/// the app.
		/// </summary>
		private readonly WebApplication _app = SiteVerifyServer.Build(new[] { "--Secret=" + Secret, "--urls=http://127.0.0.1:0" });

		public string Url => _app.Urls.First();

		public string VerifyUrl => Url + "/recaptcha/api/siteverify";

		public async Task<string> NewTokenAsync()
		{
			using var client = new HttpClient();
			var response = await client.PostAsync(Url + "/token", null);
			return await response.Content.ReadAsStringAsync();
		}

		public Task InitializeAsync() => _app.StartAsync();

		public Task DisposeAsync() => _app.DisposeAsync().AsTask();
	}
}
