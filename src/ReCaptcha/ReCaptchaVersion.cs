/*
 * Selects the reCAPTCHA version stored with each domain's secret key.
 */
namespace Jalvavik.Api.Auth.ReCaptcha
{
	public enum ReCaptchaVersion
	{
		V2
	}
}
