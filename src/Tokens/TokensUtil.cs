using System;
using System.Security.Cryptography;
using System.Text;
using Jalvavik.Api.Core.Extensions;

namespace Jalvavik.Api.Auth.Tokens
{
	public static class TokensUtil
	{
		/// <summary>
		/// Returns a hex string of a SHA256 hash
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static string GenerateToken(string input)
		{
			// Append some secure random characters
			input += GenerateRandomString();
			var inputBytes = Encoding.UTF8.GetBytes(input);
			// SHA256 yields 32 bytes, which become a 64-character lowercase hex string.
			var bytes = SHA256.HashData(inputBytes);
			var sb = new StringBuilder();
			foreach (var item in bytes)
			{
				// Each byte becomes two zero-padded lowercase digits, for example 10 becomes "0a".
				sb.Append(item.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Generate a random string using secure random attribute
		/// More info at https://stackoverflow.com/a/1344255
		/// </summary>
		/// <remarks>a-z A-Z 0-9</remarks>
		/// <returns></returns>
		public static string GenerateRandomString(int length = 64)
		{
			var chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			var result = new char[length];
			for (int i = 0; i < length; i++)
			{
				// GetInt32 picks uniformly from the 62 characters, with no modulo bias.
				result[i] = chars[RandomNumberGenerator.GetInt32(chars.Length)];
			}
			return new string(result);
		}

		/// <summary>
		/// Generate random pin (ONLY digits)
		/// </summary>
		/// <param name="length"></param>
		/// <returns></returns>
		public static string GenerateRandomPin(int length)
		{
			char[] chars = new char[length];
			for (int i = 0; i < length; i++)
			{
				// Leading zeros are kept, so treat the result as a string, not a number.
				chars[i] = (char)('0' + RandomNumberGenerator.GetInt32(0, 10));
			}
			return new string(chars);
		}

		/// <summary>
		/// Generate PBKDF2 (SHA256) hash for user password and a secure salt
		/// </summary>
		/// <param name="input">user password</param>
		/// <param name="salt">secure salt</param>
		/// <returns></returns>
		public static string Hash(string input, string salt)
		{
			if (!input.IsValidStr())
				throw new ArgumentNullException(nameof(input));

			// The salt must be Base64, as GenerateSalt produces. Anything else throws
			// FormatException.
			var saltBytes = Convert.FromBase64String(salt);
			var inputBytes = Encoding.UTF8.GetBytes(input);

			// Changing the iteration count, algorithm or 32-byte output length makes previously
			// stored hashes stop matching. 32 bytes encode to 44 Base64 characters.
			var hashBytes = Rfc2898DeriveBytes.Pbkdf2(inputBytes, saltBytes, 600000, HashAlgorithmName.SHA256, 32);
			return Convert.ToBase64String(hashBytes);
		}

		/// <summary>
		/// Generate anew random secure salt
		/// </summary>
		/// <param name="bytesCount">length in bytes</param>
		/// <returns></returns>
		public static string GenerateSalt(int bytesCount = 16)
		{
			var saltBytes = new byte[bytesCount];
			using (var crptoService = RandomNumberGenerator.Create())
			{
				crptoService.GetBytes(saltBytes);
			}
			// The default 16 bytes encode to 24 Base64 characters, including padding.
			return Convert.ToBase64String(saltBytes);
		}
	}
}
