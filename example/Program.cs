/*
 * Wires up the example web app: controllers, the shared access validator, reCAPTCHA with a secret
 * for host localhost and a verify URL from configuration, and Swagger documenting an x-api-token
 * header key.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OpenApi.Models;
using Jalvavik.Api.Auth.Dependency;
using Jalvavik.Api.Auth.Example;
using Jalvavik.Api.Auth.Filters;
using Jalvavik.Api.Auth.Services;

var builder = WebApplication.CreateBuilder(args);
var config = builder.Configuration;
builder.Services.AddControllers();
builder.Services.AddSingleton<ExampleAccessValidator>();
// Resolving the concrete singleton means interface consumers and the controller share one instance
// and its maps.
builder.Services.AddSingleton<IAccessValidator>(sp => sp.GetRequiredService<ExampleAccessValidator>());
builder.Services.AddGoogleReCaptch(o =>
{
	o.AddSecretKey("localhost", config["ReCaptcha:Secret"]!);
	o.VerifyUrl = config["ReCaptcha:VerifyUrl"]!;
});
builder.Services.AddSwaggerGen(o =>
{
	o.AddSecurityDefinition("ApiKey", new OpenApiSecurityScheme { Type = SecuritySchemeType.ApiKey, Name = "x-api-token", In = ParameterLocation.Header });
	o.OperationFilter<ApiSwaggerHeaderParameterFilter>();
});

var app = builder.Build();
app.UseSwagger();
app.MapControllers();
app.Run();
