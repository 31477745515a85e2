/*
 * Keeps accounts and issued tokens in two concurrent in-memory maps, filled by the accounts
 * controller and read by the token check. A token passes only when it is known and its account's
 * scopes string contains the requested scope as a substring, so scopes "CR" grant both "C" and
 * "R". A passing token's result carries metadata with the name and scopes. The pre-set hook
 * returns its metadata unchanged.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Filters;
using Jalvavik.Api.Auth.Services;
using Jalvavik.Api.Core.Abstract;

namespace Jalvavik.Api.Auth.Example
{
	/// <summary>
	/// In-memory accounts (name → salt, hash, scopes) and access tokens (token → name)
	/// </summary>
	public class ExampleAccessValidator : IAccessValidator
	{
		public ConcurrentDictionary<string, (string salt, string hash, string scopes)> Accounts { get; } = new();

		public ConcurrentDictionary<string, string> Tokens { get; } = new();

		public Task<IContextMetaData?> OnBeforeSetContextMetaDataAsync(AuthorizationFilterContext context, IContextMetaData metaData)
		{
			return Task.FromResult<IContextMetaData?>(metaData);
		}

		public Task<(bool isValid, string message, IContextMetaData? metaData)> IsValidAccessTokenForScopeAsync(string token, string controller, string methodName, string scope)
		{
			(bool, string, IContextMetaData?) result;
			if (!Tokens.TryGetValue(token, out var name))
			{
				result = (false, "Unknown access token", null);
			}
			else if (!Accounts[name].scopes.Contains(scope))
			{
				result = (false, $"Scope {scope} is not granted", null);
			}
			else
			{
				result = (true, string.Empty, new ExampleMetaData { Name = name, Scopes = Accounts[name].scopes });
			}
			return Task.FromResult(result);
		}
	}
}
