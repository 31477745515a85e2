/*
 * Body shared by register and login; login reads only Name and Password.
 */
namespace Jalvavik.Api.Auth.Example
{
	public record AccountRequest(string Name, string Password, string? Scopes, string? ReCaptchaToken);
}
