// Replacement for the maker's Jalvavik.Api.Core library.
using Jalvavik.Api.Core.Enums;

namespace Jalvavik.Api.Core.Response.Factory
{
	public static class ApiResponseFactory
	{
		public static IApiResponseMessage Create(ResponseErrorCode errorCode, string message)
		{
			return new ApiResponseMessage(errorCode, message);
		}
	}
}
