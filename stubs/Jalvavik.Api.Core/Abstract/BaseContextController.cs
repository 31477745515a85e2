// Replacement for the maker's Jalvavik.Api.Core library.
using Microsoft.AspNetCore.Mvc;
using Jalvavik.Api.Core.Extensions;
using Jalvavik.Api.Core.Model;

namespace Jalvavik.Api.Core.Abstract
{
	public abstract class BaseContextController<T> : ControllerBase where T : ContextMetaData
	{
		/// <summary>
		/// The current request's metadata, as set by the authorization filter
		/// </summary>
		protected T? MetaData => HttpContext.GetContextMetaData() as T;
	}
}
