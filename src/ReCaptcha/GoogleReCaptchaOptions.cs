/*
 * Holds reCAPTCHA secrets per domain and verifies a client token against the remote verify
 * endpoint. Keys are registered through AddSecretKey during options configuration; VerifyForAsync
 * resolves the request host to a secret, rejects unknown hosts and blank tokens, then posts both
 * as a form and maps the reply to Ok, ValidationError or ExternalApiError.
 */
using Jalvavik.Api.Core.Enums;
using Jalvavik.Api.Core.Extensions;
using Jalvavik.Api.Core.Response;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Jalvavik.Api.Auth.DTO;
using Jalvavik.Api.Core.Response.Factory;

namespace Jalvavik.Api.Auth.ReCaptcha
{
	public class GoogleReCaptchaOptions
	{
		private IDictionary<string, (string secretKey, ReCaptchaVersion version)> _secretKeys { get; } = new Dictionary<string, (string, ReCaptchaVersion)>();

		public string VerifyUrl { get; set; } = "https://www.google.com/recaptcha/api/siteverify";

		public void AddSecretKey(string domain, string secreteKey, ReCaptchaVersion version = ReCaptchaVersion.V2)
		{
			// Dictionary.Add throws on a repeated domain, and lookups use case-sensitive ordinal
			// keys.
			_secretKeys.Add(domain, new(secreteKey, version));
		}

		public (string secretKey, ReCaptchaVersion version) GetSecreteKey(string host)
		{
			if (_secretKeys.TryGetValue(host, out var secretData))
			{
				return secretData;
			}
			else
			{
				// Only entries starting with *. act as wildcards; e.g. *.example.com gives
				// example.com, matching host example.com or api.example.com but not
				// badexample.com, thanks to the leading dot. If several wildcards match, the first
				// one enumerated wins.
				foreach (var hostKeyValue in _secretKeys)
				{
					if (hostKeyValue.Key.StartsWith("*."))
					{
						var hostName = hostKeyValue.Key[2..];
						if (host == hostName || host.EndsWith("." + hostName, StringComparison.Ordinal))
						{
							return hostKeyValue.Value;
						}
					}
				}
			}
			// An empty secret means no match; the caller checks it before use and answers
			// BadRequest.
			return new(string.Empty, ReCaptchaVersion.V2);
		}
	}

	internal sealed class GoogleReCaptchaService : IGoogleReCaptchaService
	{
		private readonly GoogleReCaptchaOptions _option;

		public GoogleReCaptchaService(IOptions<GoogleReCaptchaOptions> option)
		{
			_option = option.Value;
		}

		public async Task<IApiResponseMessage> VerifyForAsync(string reCaptchaToken, string host)
		{
			var secretKey = _option.GetSecreteKey(host);

			if (!secretKey.secretKey.IsValidStr())
			{
				return ApiResponseFactory.Create(ResponseErrorCode.BadRequest, $"Invalid host: {host} for ReCapatcha evaluation");
			}

			if (!reCaptchaToken.IsValidStr() || reCaptchaToken is null)
			{
				return ApiResponseFactory.Create(ResponseErrorCode.BadRequest, $"Invalid reCaptchaToken token");
			}

			using var httpClient = new HttpClient();
			var content = new FormUrlEncodedContent(new Dictionary<string, string> { { "secret", secretKey.secretKey }, { "response", reCaptchaToken } });
			var response = await httpClient.PostAsync(_option.VerifyUrl, content);
			// A non-success HTTP status skips parsing, while a success status whose body reports
			// success false becomes ValidationError.
			if (response.IsSuccessStatusCode)
			{
				var jsonString = await response.Content.ReadAsStringAsync();
				var jsonSerializerOptions = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase };
				var jsonObject = JsonSerializer.Deserialize<GoogleReCapatchaResponse>(jsonString, jsonSerializerOptions);
				if (jsonObject?.IsSuccess is true)
				{
					return ApiResponseFactory.Create(ResponseErrorCode.Ok, "Success");
				}
				return ApiResponseFactory.Create(ResponseErrorCode.ValidationError, "Failed");
			}
			return ApiResponseFactory.Create(ResponseErrorCode.ExternalApiError, "Error connecting to google reCapatcha service");
		}
	}
}
