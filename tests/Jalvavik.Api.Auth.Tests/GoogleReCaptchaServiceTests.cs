/*
 * Builds the reCAPTCHA service through the DI extension against the loopback verify server, with
 * one secret registered for localhost. The tests check that a token passes once and that an
 * unregistered host or an empty token is a bad request. They also check that an unreachable verify
 * path is an external API error and that null options throw.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Jalvavik.Api.Auth.Dependency;
using Jalvavik.Api.Auth.ReCaptcha;
using Jalvavik.Api.Core.Enums;
using Xunit;

namespace Jalvavik.Api.Auth.Tests
{
	public class GoogleReCaptchaServiceTests : IClassFixture<SiteVerifyFixture>
	{
		private readonly SiteVerifyFixture _siteVerify;

		public GoogleReCaptchaServiceTests(SiteVerifyFixture siteVerify)
		{
			_siteVerify = siteVerify;
		}

		private IGoogleReCaptchaService Service(string verifyUrl)
		{
			return new ServiceCollection()
				.AddGoogleReCaptch(o =>
				{
					o.AddSecretKey("localhost", SiteVerifyFixture.Secret);
					o.VerifyUrl = verifyUrl;
				})
				.BuildServiceProvider()
				.GetRequiredService<IGoogleReCaptchaService>();
		}

		[Fact]
		public async Task VerifyForAsync_TokenVerifiesOnce()
		{
			var service = Service(_siteVerify.VerifyUrl);
			var token = await _siteVerify.NewTokenAsync();

			Assert.Equal(ResponseErrorCode.Ok, (await service.VerifyForAsync(token, "localhost")).ErrorCode);
			// Reuse makes the verify server answer timeout-or-duplicate, which the service must
			// report as ValidationError.
			Assert.Equal(ResponseErrorCode.ValidationError, (await service.VerifyForAsync(token, "localhost")).ErrorCode);
		}

		[Fact]
		public async Task VerifyForAsync_RefusesBadInputAndServerErrors()
		{
			var service = Service(_siteVerify.VerifyUrl);
			var token = await _siteVerify.NewTokenAsync();

			Assert.Equal(ResponseErrorCode.BadRequest, (await service.VerifyForAsync(token, "other.org")).ErrorCode);
			Assert.Equal(ResponseErrorCode.BadRequest, (await service.VerifyForAsync("", "localhost")).ErrorCode);
			// Url plus /missing is no route on the verify server, so the call fails with a 404
			// instead of a verdict.
			Assert.Equal(ResponseErrorCode.ExternalApiError, (await Service(_siteVerify.Url + "/missing").VerifyForAsync(token, "localhost")).ErrorCode);
		}

		[Fact]
		public void AddGoogleReCaptch_NullOptionsThrows()
		{
			Assert.Throws<InvalidOperationException>(() => new ServiceCollection().AddGoogleReCaptch(null!));
		}
	}
}
