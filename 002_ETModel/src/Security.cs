using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace ETModel
{
	/// <summary>
	/// Hashing and reversible text encryption: MD5 signatures (lower-case hex), checksums over a
	/// list of values, and AES text ciphers carried as Base64.
	/// </summary>
	public static class Security
	{
		/// <summary>
		/// Key text used by Encrypt64/Decrypt64 when none is given; both ends of a round trip
		/// must use the same key.
		/// </summary>
		private const string DefaultKey = "ETModel.Security";

		/// <summary>
		/// MD5 of the UTF-8 text as 32 lower-case hex digits; a key, when given, is appended to
		/// the text before hashing.
		/// </summary>
		public static string MD5(string text, string key = null)
		{
			if (key != null)
			{
				text += key;
			}
			byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
			return Convert.ToHexString(hash).ToLowerInvariant();
		}

		/// <summary>
		/// MD5 over the values in order, each in invariant text and joined by '|', so the same
		/// values always give the same checksum and a change in any one of them changes it.
		/// </summary>
		public static string MakeChecksum(params object[] args)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < args.Length; i++)
			{
				if (i > 0)
				{
					sb.Append('|');
				}
				sb.Append(Convert.ToString(args[i], CultureInfo.InvariantCulture));
			}
			return MD5(sb.ToString());
		}

		/// <summary>
		/// AES-encrypts the UTF-8 text with the key (the default key when null) and returns it as
		/// Base64; Decrypt64 with the same key gives the text back.
		/// </summary>
		public static string Encrypt64(string text, string key = null)
		{
			using (Aes aes = CreateAes(key))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(aes.EncryptCbc(bytes, aes.IV));
			}
		}

		/// <summary>
		/// Reverses Encrypt64; text that is not Base64 or was encrypted with another key throws.
		/// </summary>
		public static string Decrypt64(string text, string key = null)
		{
			using (Aes aes = CreateAes(key))
			{
				byte[] bytes = aes.DecryptCbc(Convert.FromBase64String(text), aes.IV);
				return Encoding.UTF8.GetString(bytes);
			}
		}

		/// <summary>
		/// Decodes Base64 into UTF-8 text.
		/// </summary>
		public static string FromBase64(string text)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}

		private static Aes CreateAes(string key)
		{
			byte[] keyBytes = Encoding.UTF8.GetBytes(key ?? DefaultKey);
			Aes aes = Aes.Create();
			aes.Key = SHA256.HashData(keyBytes);
			aes.IV = System.Security.Cryptography.MD5.HashData(keyBytes);
			return aes;
		}
	}
}
