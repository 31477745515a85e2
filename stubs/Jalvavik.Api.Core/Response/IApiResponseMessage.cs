// Replacement for the maker's Jalvavik.Api.Core library.
using Jalvavik.Api.Core.Enums;

namespace Jalvavik.Api.Core.Response
{
	public interface IApiResponseMessage
	{
		ResponseErrorCode ErrorCode { get; }

		string Message { get; }
	}
}
