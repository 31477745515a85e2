/*
 * Authorizes each request by an API token header, checked against a CRUD scope for the target
 * controller and action. After the base filter runs, anonymous endpoints pass straight through;
 * otherwise the token, route names and HTTP verb go to the registered IAccessValidator. A
 * rejection short-circuits by setting context.Result, while success lets the validator adjust the
 * metadata before it is stored on the HttpContext.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;
using Jalvavik.Api.Auth.Services;
using Jalvavik.Api.Core.Abstract;
using Jalvavik.Api.Core.Extensions;
using Jalvavik.Api.Core.Filters;
using Jalvavik.Api.Core.Response;

namespace Jalvavik.Api.Auth.Filters
{
	/// <summary>
	/// Api key authentication filter
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
	public class ApiKeyAuthFilterAttribute : ApiContextFilterAttribute
	{
		public override async Task OnAuthorizationAsync(AuthorizationFilterContext context)
		{
			await base.OnAuthorizationAsync(context);

			// Allow anonymous?
			if (context.ActionDescriptor.EndpointMetadata.Any(em => em.GetType() == typeof(AllowAnonymousAttribute)))
			{
				return;
			}

			if (!context.HttpContext.Request.Headers.TryGetValue("x-api-token", out var xApiToken))
			{
				context.Result = ApiControllerResponses.ForbiddenResponse("Access token is Missing");
				return;
			}

			var accessValidator = context.HttpContext.RequestServices.GetService<IAccessValidator>();
			var controller = context.RouteData.Values["controller"]?.ToString();
			var method = context.RouteData.Values["action"]?.ToString();
			// A header that is present but empty lands here and gets a fatal response, not a
			// forbidden one.
			if (accessValidator is null || controller is null || method is null || StringValues.IsNullOrEmpty(xApiToken))
			{
				context.Result = ApiControllerResponses.FatalResponse("Fatal error, could not retrieve services, call support!");
				return;
			}

			// Verbs outside these four, such as PUT or HEAD, get no scope and are rejected as
			// fatal below.
			string? scope = context.HttpContext.Request.Method switch
			{
				"POST" => "C",
				"GET" => "R",
				"PATCH" => "U",
				"DELETE" => "D",
				_ => null
			};

			if (scope is null)
			{
				context.Result = ApiControllerResponses.FatalResponse("Unexpected http method, please call support!");
				return;
			}

			var (isValid, message, metaData) = await accessValidator.IsValidAccessTokenForScopeAsync(xApiToken!, controller, method, scope);
			if (isValid is false || metaData is null)
			{
				context.Result = ApiControllerResponses.ForbiddenResponse(message);
				return;
			}

			// The hook runs only after validation succeeded; its result, not the original
			// metadata, is what gets stored.
			metaData = await accessValidator.OnBeforeSetContextMetaDataAsync(context, metaData);
			context.HttpContext.SetContextMetaData(metaData);
		}
	}
}
