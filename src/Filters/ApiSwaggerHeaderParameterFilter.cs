/*
 * Marks protected endpoints in the generated Swagger document as needing the x-api-token header.
 * An operation gets the requirement when the auth attribute sits on the action or on its
 * controller class, unless AllowAnonymousAttribute is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;
using Microsoft.AspNetCore.Mvc.Controllers;

namespace Jalvavik.Api.Auth.Filters
{
	/// <summary>
	/// Api swagger header parameter filter
	/// </summary>
	public class ApiSwaggerHeaderParameterFilter : IOperationFilter
	{
		public virtual void Apply(OpenApiOperation operation, OperationFilterContext context)
		{
			if (context.ApiDescription.ActionDescriptor is ControllerActionDescriptor controllerActionDescriptor)
			{
				var filterCheckForAnonymous = context.ApiDescription.CustomAttributes().Any(a => a is AllowAnonymousAttribute);
				if (filterCheckForAnonymous is false)
				{
					var filterCheckForAuthToken = context.ApiDescription.CustomAttributes().Any(a => a is ApiKeyAuthFilterAttribute);
					// This GetCustomAttribute overload also searches base classes, so controllers
					// inheriting from BaseProtectedController are detected.
					var controllerCheckForAuthToken = controllerActionDescriptor.ControllerTypeInfo.GetCustomAttribute(typeof(ApiKeyAuthFilterAttribute)) is not null;
					if (filterCheckForAuthToken || controllerCheckForAuthToken)
					{
						// Creates the list only when absent, then appends, so requirements added
						// by other filters stay.
						operation.Security ??= new List<OpenApiSecurityRequirement>();
						operation.Security.Add(new OpenApiSecurityRequirement()
						{
							{
								new OpenApiSecurityScheme()
								{
									// The requirement points by Id to a scheme named ApiKey, and
									// the header name matches the one the auth filter reads.
									Description = "The API Key to access the API",
									Type = SecuritySchemeType.ApiKey,
									Name = "x-api-token",
									In = ParameterLocation.Header,
									Scheme = "ApiKeyScheme",
									BearerFormat = "Bearer token",
									Reference = new OpenApiReference()
									{
										Type = ReferenceType.SecurityScheme,
										Id = "ApiKey"
									}
								}, Array.Empty<string>()
							}
						});
					}
				}
			}
		}
	}
}
