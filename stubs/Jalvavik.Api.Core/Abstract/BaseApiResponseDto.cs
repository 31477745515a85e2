// Replacement for the maker's Jalvavik.Api.Core library.
namespace Jalvavik.Api.Core.Abstract
{
	public abstract class BaseApiResponseDto
	{
	}
}
