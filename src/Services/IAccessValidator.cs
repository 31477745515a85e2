/*
 * Contract used by the API key filter: check a token against controller, action and CRUD scope
 * letter, then adjust the metadata before storage.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Filters;
using Jalvavik.Api.Core.Abstract;

namespace Jalvavik.Api.Auth.Services
{
	public interface IAccessValidator
	{
		Task<IContextMetaData?> OnBeforeSetContextMetaDataAsync(AuthorizationFilterContext context, IContextMetaData metaData);

		Task<(bool isValid, string message, IContextMetaData? metaData)> IsValidAccessTokenForScopeAsync(string token, string controller, string methodName, string scope);
	}
}
