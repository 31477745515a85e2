// Replacement for the maker's Jalvavik.Api.Core library.
using Microsoft.AspNetCore.Http;
using Jalvavik.Api.Core.Abstract;

namespace Jalvavik.Api.Core.Extensions
{
	public static class HttpContextExtensions
	{
		public static void SetContextMetaData(this HttpContext context, IContextMetaData? metaData)
		{
			context.Items[typeof(IContextMetaData)] = metaData;
		}

		public static IContextMetaData? GetContextMetaData(this HttpContext context)
		{
			return context.Items[typeof(IContextMetaData)] as IContextMetaData;
		}
	}
}
