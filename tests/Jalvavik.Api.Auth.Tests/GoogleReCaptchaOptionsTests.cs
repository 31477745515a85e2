/*
 * Checks secret lookup by host: an exact name, a leading wildcard matching a subdomain, and an
 * unmatched host giving an empty key.
 */
using Jalvavik.Api.Auth.ReCaptcha;
using Xunit;

namespace Jalvavik.Api.Auth.Tests
{
	public class GoogleReCaptchaOptionsTests
	{
		[Fact]
		public void GetSecreteKey_ByExactOrWildcardHost()
		{
			var options = new GoogleReCaptchaOptions();
			options.AddSecretKey("localhost", "local");
			options.AddSecretKey("*.example.com", "wild");

			Assert.Equal("local", options.GetSecreteKey("localhost").secretKey);
			Assert.Equal("wild", options.GetSecreteKey("api.example.com").secretKey);
			Assert.Equal(string.Empty, options.GetSecreteKey("other.org").secretKey);
		}
	}
}
