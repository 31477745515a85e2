// Replacement for the maker's Jalvavik.Api.Core library.
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Jalvavik.Api.Core.Enums;
using Jalvavik.Api.Core.Response.Factory;

namespace Jalvavik.Api.Core.Response
{
	public static class ApiControllerResponses
	{
		public static ObjectResult ForbiddenResponse(string message)
		{
			return new ObjectResult(ApiResponseFactory.Create(ResponseErrorCode.Forbidden, message)) { StatusCode = StatusCodes.Status403Forbidden };
		}

		public static ObjectResult FatalResponse(string message)
		{
			return new ObjectResult(ApiResponseFactory.Create(ResponseErrorCode.Fatal, message)) { StatusCode = StatusCodes.Status500InternalServerError };
		}
	}
}
