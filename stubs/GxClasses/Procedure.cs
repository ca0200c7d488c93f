// Stand-in for the runtime's procedure base class: only the members that src/ calls.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using GeneXus.Application;

namespace GeneXus.Procedure
{
	public abstract class GXProcedure
	{
		protected IGxContext context;
		protected bool IsMain;
		protected bool DisconnectAtCleanup;

		public virtual void initialize( )
		{
		}

		public virtual void cleanup( )
		{
		}

		/// <summary>A procedure runs inside the service, so ending it leaves the process running.</summary>
		protected void ExitApp( )
		{
		}

		protected void Submit( Action<object> executeMethod, object state )
		{
			ThreadPool.QueueUserWorkItem(s => executeMethod(s), state);
		}

		/// <summary>AES-128-CBC with a key of 32 hex digits, a zero IV and PKCS7 padding, in Base64.</summary>
		public string Encrypt64( string value, string key )
		{
			using Aes aes = NewAes(key);
			byte[] plain = Encoding.UTF8.GetBytes(value);
			return Convert.ToBase64String(aes.EncryptCbc(plain, aes.IV));
		}

		/// <summary>The inverse of Encrypt64; "" when the text cannot be decrypted with that key.</summary>
		public string Decrypt64( string value, string key )
		{
			try
			{
				using Aes aes = NewAes(key);
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(value), aes.IV));
			}
			catch ( Exception )
			{
				return "";
			}
		}

		static Aes NewAes( string key )
		{
			Aes aes = Aes.Create();
			aes.Key = Convert.FromHexString(key.Trim());
			aes.IV = new byte[16];
			return aes;
		}
	}
}
