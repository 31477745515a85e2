/*
 * Runs the example app in memory through WebApplicationFactory, with its reCAPTCHA secret and
 * verify URL pointed at the shared loopback verify server so registration works end to end.
 * RegisterAsync returns the response body, which on success holds the new access token. MeAsync
 * calls me with that token in the x-api-token header. The last test runs the API-key filter
 * directly on a hand-built context.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Jalvavik.Api.Auth.Example;
using Jalvavik.Api.Auth.Filters;
using Jalvavik.Api.Auth.Services;
using Jalvavik.Api.Core.Response;
using Xunit;

namespace Jalvavik.Api.Auth.Tests
{
	/// <summary>
	/// The API-key filter, the Swagger filter and reCAPTCHA, through the example app
	/// </summary>
	public class ExampleTests : IClassFixture<SiteVerifyFixture>
	{
		private readonly SiteVerifyFixture _siteVerify;
		private readonly HttpClient _client;

		public ExampleTests(SiteVerifyFixture siteVerify)
		{
			_siteVerify = siteVerify;
			// xUnit makes a new class instance per test, so each test gets its own app with empty
			// account and token maps.
			_client = new WebApplicationFactory<Program>()
				.WithWebHostBuilder(b => b.UseSetting("ReCaptcha:Secret", SiteVerifyFixture.Secret).UseSetting("ReCaptcha:VerifyUrl", siteVerify.VerifyUrl))
				.CreateClient();
		}

		private async Task<string> RegisterAsync(string name, string scopes)
		{
			// A fresh captcha token per call, because the verify server accepts each token only
			// once.
			var response = await _client.PostAsJsonAsync("accounts/register", new { name, password = "pw", scopes, reCaptchaToken = await _siteVerify.NewTokenAsync() });
			return await response.Content.ReadAsStringAsync();
		}

		private Task<HttpResponseMessage> MeAsync(string? token)
		{
			var request = new HttpRequestMessage(HttpMethod.Get, "accounts/me");
			request.Headers.TryAddWithoutValidation("x-api-token", token);
			return _client.SendAsync(request);
		}

		[Fact]
		public async Task Register_LoginAndMe()
		{
			// ann holds scopes CR; a wrong-password login must get 403 while her registration
			// token still opens me.
			var token = await RegisterAsync("ann", "CR");
			var login = await _client.PostAsJsonAsync("accounts/login", new { name = "ann", password = "wrong" });
			var me = await MeAsync(token);

			Assert.Equal(HttpStatusCode.Forbidden, login.StatusCode);
			Assert.Equal(HttpStatusCode.OK, me.StatusCode);
			Assert.Contains("\"ann\"", await me.Content.ReadAsStringAsync());
		}

		[Fact]
		public async Task Me_RefusesMissingUnknownOrUnscopedToken()
		{
			var missing = await MeAsync(null);
			Assert.Equal(HttpStatusCode.Forbidden, missing.StatusCode);
			Assert.Contains("Access token is Missing", await missing.Content.ReadAsStringAsync());
			Assert.Equal(HttpStatusCode.Forbidden, (await MeAsync("unknown")).StatusCode);
			// bob's token is known but his only scope, C, does not satisfy me, so he is refused
			// too.
			Assert.Equal(HttpStatusCode.Forbidden, (await MeAsync(await RegisterAsync("bob", "C"))).StatusCode);
		}

		[Fact]
		public async Task Swagger_RequiresApiKeyOnProtectedOperationsOnly()
		{
			var paths = JsonDocument.Parse(await _client.GetStringAsync("swagger/v1/swagger.json")).RootElement.GetProperty("paths");

			// Protected me must name ApiKey in its first security requirement; anonymous register
			// must have no security entry.
			Assert.True(paths.GetProperty("/accounts/me").GetProperty("get").GetProperty("security")[0].TryGetProperty("ApiKey", out _));
			Assert.False(paths.GetProperty("/accounts/register").GetProperty("post").TryGetProperty("security", out _));
		}

		[Fact]
		public async Task ApiKeyAuthFilter_RefusesMethodWithNoScope()
		{
			var http = new DefaultHttpContext { RequestServices = new ServiceCollection().AddSingleton<IAccessValidator, ExampleAccessValidator>().BuildServiceProvider() };
			// PUT is a method the filter does not expect, and it must answer 500 with that message
			// rather than 403.
			http.Request.Method = "PUT";
			http.Request.Headers["x-api-token"] = "token";
			var routeData = new RouteData(new RouteValueDictionary { ["controller"] = "accounts", ["action"] = "me" });
			var context = new AuthorizationFilterContext(new ActionContext(http, routeData, new ActionDescriptor()), new List<IFilterMetadata>());

			await new ApiKeyAuthFilterAttribute().OnAuthorizationAsync(context);

			var result = (ObjectResult)context.Result!;
			Assert.Equal(StatusCodes.Status500InternalServerError, result.StatusCode);
			Assert.StartsWith("Unexpected http method", ((IApiResponseMessage)result.Value!).Message);
		}
	}
}
