// Replacement for the maker's Jalvavik.Api.Core library.
using Jalvavik.Api.Core.Enums;

namespace Jalvavik.Api.Core.Response
{
	internal sealed record ApiResponseMessage(ResponseErrorCode ErrorCode, string Message) : IApiResponseMessage;
}
