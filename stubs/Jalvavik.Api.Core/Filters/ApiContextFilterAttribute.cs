// Replacement for the maker's Jalvavik.Api.Core library.
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Jalvavik.Api.Core.Filters
{
	public class ApiContextFilterAttribute : Attribute, IAsyncAuthorizationFilter
	{
		public virtual Task OnAuthorizationAsync(AuthorizationFilterContext context)
		{
			return Task.CompletedTask;
		}
	}
}
