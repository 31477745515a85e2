// Replacement for the maker's Jalvavik.Api.Core library.
namespace Jalvavik.Api.Core.Extensions
{
	public static class StringExtensions
	{
		public static bool IsValidStr(this string? value)
		{
			return !string.IsNullOrWhiteSpace(value);
		}
	}
}
