// Replacement for the maker's Jalvavik.Api.Core library.
using Jalvavik.Api.Core.Abstract;

namespace Jalvavik.Api.Core.Model
{
	public class ContextMetaData : IContextMetaData
	{
	}
}
