// Replacement for the maker's Jalvavik.Api.Core library.
namespace Jalvavik.Api.Core.Enums
{
	public enum ResponseErrorCode
	{
		Ok,
		BadRequest,
		ValidationError,
		ExternalApiError,
		Forbidden,
		Fatal
	}
}
