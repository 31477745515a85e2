/*
 * Per-request caller data the validator builds once a token passes.
 */
using Jalvavik.Api.Core.Model;

namespace Jalvavik.Api.Auth.Example
{
	public class ExampleMetaData : ContextMetaData
	{
		public string Name { get; set; } = string.Empty;

		public string Scopes { get; set; } = string.Empty;
	}
}
