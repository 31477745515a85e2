/*
 * Maps the JSON body of the reCAPTCHA verify call; the explicit property names override the
 * camel-case policy the service passes when deserializing.
 */
using System.Text.Json.Serialization;
using Jalvavik.Api.Core.Abstract;

namespace Jalvavik.Api.Auth.DTO
{
	internal class GoogleReCapatchaResponse : BaseApiResponseDto
	{
		[JsonPropertyName("success")]
		public bool IsSuccess { get; set; }

		[JsonPropertyName("challenge_ts")]
		public string? ChallengeTimeStamp { get; set; }

		[JsonPropertyName("hostname")]
		public string? HostName { get; set; }

		[JsonPropertyName("error-codes")]
		public string[]? ErrorCodes { get; set; }
	}
}
