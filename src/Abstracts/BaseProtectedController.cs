using Jalvavik.Api.Auth.Filters;
using Jalvavik.Api.Core.Abstract;
using Jalvavik.Api.Core.Model;

namespace Jalvavik.Api.Auth.Abstracts
{
	/// <summary>
	/// Common abstreact class for all controllers to be injected with ApiKeyAuthFilter
	/// </summary>
	/// <remarks>If you need to make certain method available even without authentication try to use AllowAnonymousAttribute attribute</remarks>
	/// <typeparam name="T"></typeparam>
	[ApiKeyAuthFilter]
	public abstract class BaseProtectedController<T> : BaseContextController<T> where T : ContextMetaData
	{
	}
}
