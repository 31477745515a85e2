/*
 * Serves sign-up and login to anonymous callers, plus a protected endpoint that returns the
 * caller's metadata. Register first checks the reCAPTCHA token against the request host. It then
 * stores a fresh salt, the salted password hash and the scopes in the validator's account map.
 * Login recomputes the hash with the stored salt. Each issued token is recorded in the validator's
 * token map, which its token check reads.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Jalvavik.Api.Auth.Abstracts;
using Jalvavik.Api.Auth.ReCaptcha;
using Jalvavik.Api.Auth.Tokens;
using Jalvavik.Api.Core.Enums;

namespace Jalvavik.Api.Auth.Example
{
	[ApiController]
	[Route("accounts")]
	public class AccountsController : BaseProtectedController<ExampleMetaData>
	{
		private readonly ExampleAccessValidator _accessValidator;
		private readonly IGoogleReCaptchaService _reCaptchaService;

		public AccountsController(ExampleAccessValidator accessValidator, IGoogleReCaptchaService reCaptchaService)
		{
			_accessValidator = accessValidator;
			_reCaptchaService = reCaptchaService;
		}

		[AllowAnonymous]
		[HttpPost("register")]
		public async Task<IActionResult> Register(AccountRequest request)
		{
			var reCaptcha = await _reCaptchaService.VerifyForAsync(request.ReCaptchaToken ?? string.Empty, Request.Host.Host);
			if (reCaptcha.ErrorCode != ResponseErrorCode.Ok)
			{
				return BadRequest(reCaptcha.Message);
			}

			var salt = TokensUtil.GenerateSalt();
			// TryAdd leaves an existing account untouched and yields 409; null scopes are stored
			// as empty.
			if (!_accessValidator.Accounts.TryAdd(request.Name, (salt, TokensUtil.Hash(request.Password, salt), request.Scopes ?? string.Empty)))
			{
				return Conflict("Name is taken");
			}
			return Ok(NewToken(request.Name));
		}

		[AllowAnonymous]
		[HttpPost("login")]
		public IActionResult Login(AccountRequest request)
		{
			if (_accessValidator.Accounts.TryGetValue(request.Name, out var account) && TokensUtil.Hash(request.Password, account.salt) == account.hash)
			{
				return Ok(NewToken(request.Name));
			}
			// Unknown name and wrong password give the same 403.
			return StatusCode(403, "Wrong name or password");
		}

		[HttpGet("me")]
		public IActionResult Me()
		{
			return Ok(MetaData);
		}

		private string NewToken(string name)
		{
			var token = TokensUtil.GenerateToken(name);
			_accessValidator.Tokens[token] = name;
			return token;
		}
	}
}
