/*
 * Pins TokensUtil's outputs: tokens are 64 lowercase hex characters and differ between calls for
 * the same name, and random strings and PINs have the requested length and alphabet. Hash is
 * deterministic per salt, changes with the salt, throws ArgumentNullException for an empty
 * password and matches a fixed value. GenerateSalt(n) yields n bytes once Base64-decoded.
 */
using System;
using Jalvavik.Api.Auth.Tokens;
using Xunit;

namespace Jalvavik.Api.Auth.Tests
{
	public class TokensUtilTests
	{
		[Fact]
		public void GenerateToken_IsNew64HexEachCall()
		{
			var token = TokensUtil.GenerateToken("ann");
			Assert.Matches("^[0-9a-f]{64}$", token);
			Assert.NotEqual(token, TokensUtil.GenerateToken("ann"));
		}

		[Fact]
		public void GenerateRandomStringAndPin_HaveLengthAndAlphabet()
		{
			Assert.Matches("^[a-zA-Z0-9]{40}$", TokensUtil.GenerateRandomString(40));
			Assert.Matches("^[0-9]{6}$", TokensUtil.GenerateRandomPin(6));
		}

		[Fact]
		public void Hash_DependsOnPasswordAndSalt()
		{
			var salt = TokensUtil.GenerateSalt();
			Assert.Equal(TokensUtil.Hash("secret", salt), TokensUtil.Hash("secret", salt));
			Assert.NotEqual(TokensUtil.Hash("secret", salt), TokensUtil.Hash("secret", TokensUtil.GenerateSalt()));
			Assert.Throws<ArgumentNullException>(() => TokensUtil.Hash("", salt));
			Assert.Equal("zWKTubzsRUZssdvJk3XpEQ9HGMhAVzz77sVwRaWCZqO=", TokensUtil.Hash("secret", "AAAAAAAAAAAAAAAAAAAAAA=="));
		}

		[Fact]
		public void GenerateSalt_HasByteCount()
		{
			Assert.Equal(32, Convert.FromBase64String(TokensUtil.GenerateSalt(32)).Length);
		}
	}
}
