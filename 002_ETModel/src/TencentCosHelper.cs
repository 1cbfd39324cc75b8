using System;
using System.Security.Cryptography;
using System.Text;

namespace ETModel
{
	/// <summary>
	/// Tencent Cloud COS object storage for role backups: the configured bucket, object URLs and
	/// the request signature of the COS XML API (HMAC-SHA1 over method, path and the host
	/// header) sent as the Authorization header.
	/// </summary>
	public static class TencentCosHelper
	{
		public class FixedConfig
		{
			public string AppId;
			public string SecretId;
			public string SecretKey;
			public string SessionToken;
			public string Bucket;
			public string Region;
			/// <summary>
			/// Folder for role files; when empty the bucket root is used.
			/// </summary>
			public string FolderUrl;
			public int SignExpireSeconds = 600;
		}

		private static FixedConfig s_RoleCos;

		public static void ConfigureRoleCos(FixedConfig config)
		{
			s_RoleCos = config;
		}

		/// <summary>
		/// Null until ConfigureRoleCos has been called.
		/// </summary>
		public static FixedConfig GetRoleCosConfig()
		{
			return s_RoleCos;
		}

		/// <summary>
		/// The configured folder, else the root of the bucket
		/// (https://{bucket}-{appId}.cos.{region}.myqcloud.com/), else null.
		/// </summary>
		public static string ResolveFolderUrl(FixedConfig config)
		{
			if (config == null)
			{
				return null;
			}
			if (!string.IsNullOrWhiteSpace(config.FolderUrl))
			{
				return config.FolderUrl;
			}
			if (string.IsNullOrWhiteSpace(config.Bucket) || string.IsNullOrWhiteSpace(config.Region))
			{
				return null;
			}
			string bucket = config.Bucket;
			if (!string.IsNullOrWhiteSpace(config.AppId) && !bucket.EndsWith("-" + config.AppId))
			{
				bucket = $"{bucket}-{config.AppId}";
			}
			return $"https://{bucket}.cos.{config.Region}.myqcloud.com/";
		}

		public static string BuildObjectUrl(string folderUrl, string file)
		{
			return folderUrl.TrimEnd('/') + "/" + file.TrimStart('/');
		}

		/// <summary>
		/// The Authorization value for a request of the method to the URL, valid from now for
		/// expireSeconds; null without credentials.
		/// </summary>
		public static string BuildAuthorization(string method, string url, string secretId, string secretKey, int expireSeconds)
		{
			return BuildAuthorizationDebug(method, url, secretId, secretKey, expireSeconds, out _, out _, out _, out _);
		}

		/// <summary>
		/// BuildAuthorization that also gives the parts it signed: the object path (cosId), the
		/// signed header list, the HTTP string and the string to sign.
		/// </summary>
		public static string BuildAuthorizationDebug(string method, string url, string secretId, string secretKey, int expireSeconds,
			out string cosId, out string signedHeaders, out string sourceString, out string stringToSign)
		{
			var uri = new Uri(url);
			cosId = Uri.UnescapeDataString(uri.AbsolutePath);
			signedHeaders = "host";
			string host = Uri.EscapeDataString(uri.Authority);
			sourceString = $"{method.ToLowerInvariant()}\n{cosId}\n\nhost={host}\n";
			long start = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			string keyTime = $"{start};{start + expireSeconds}";
			stringToSign = $"sha1\n{keyTime}\n{Hex(SHA1.HashData(Encoding.UTF8.GetBytes(sourceString)))}\n";
			if (string.IsNullOrEmpty(secretId) || string.IsNullOrEmpty(secretKey))
			{
				return null;
			}
			string signKey = Hex(HMACSHA1.HashData(Encoding.UTF8.GetBytes(secretKey), Encoding.UTF8.GetBytes(keyTime)));
			string signature = Hex(HMACSHA1.HashData(Encoding.UTF8.GetBytes(signKey), Encoding.UTF8.GetBytes(stringToSign)));
			return $"q-sign-algorithm=sha1&q-ak={secretId}&q-sign-time={keyTime}&q-key-time={keyTime}" +
			       $"&q-header-list={signedHeaders}&q-url-param-list=&q-signature={signature}";
		}

		private static string Hex(byte[] bytes)
		{
			return Convert.ToHexString(bytes).ToLowerInvariant();
		}
	}
}
