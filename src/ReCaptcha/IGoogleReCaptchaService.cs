/*
 * Verifies a reCAPTCHA token for the host whose secret key applies.
 */
using Jalvavik.Api.Core.Response;
using System.Threading.Tasks;

namespace Jalvavik.Api.Auth.ReCaptcha
{
	public interface IGoogleReCaptchaService
	{
		Task<IApiResponseMessage> VerifyForAsync(string reCaptchaToken, string host);
	}
}
