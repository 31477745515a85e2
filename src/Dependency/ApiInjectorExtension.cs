/*
 * Registers reCAPTCHA verification: the options callback goes into the options system, and
 * GoogleReCaptchaService, registered transient so each resolution builds a new one, reads those
 * options in its constructor.
 */
using Microsoft.Extensions.DependencyInjection;
using Jalvavik.Api.Auth.ReCaptcha;
using System;

namespace Jalvavik.Api.Auth.Dependency
{
	public static class ApiInjectorExtension
	{
		public static IServiceCollection AddGoogleReCaptch(this IServiceCollection services, Action<GoogleReCaptchaOptions> options)
		{
			if (options is null)
			{
				throw new InvalidOperationException(nameof(options));
			}

			services.Configure(options);
			services.AddTransient<IGoogleReCaptchaService, GoogleReCaptchaService>();
			return services;
		}
	}
}
