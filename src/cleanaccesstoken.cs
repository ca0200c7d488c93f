/*
 * Normalizes an access token in place before it is used for lookup; the error list is always new
 * and gets error 1 only when the cleaned token is empty.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Trims the token and drops a leading "Bearer " or "OAuth " scheme; an empty token is error 1.
	/// </summary>
	public class cleanaccesstoken : GXProcedure
	{
		public cleanaccesstoken( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( ref string aP0_AccessToken ,
							 out GXBaseCollection<SdtErrorSDT> aP1_Errors )
		{
			aP1_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			aP0_AccessToken = StringUtil.Trim( aP0_AccessToken);
			// Schemes are tested in this order, each once and ignoring case. So "Bearer OAuth abc"
			// becomes "abc", but "OAuth Bearer abc" keeps "Bearer abc".
			foreach ( string scheme in new[] { "Bearer ", "OAuth " } )
			{
				if ( aP0_AccessToken.StartsWith(scheme, StringComparison.OrdinalIgnoreCase) )
				{
					aP0_AccessToken = StringUtil.Trim( aP0_AccessToken.Substring(scheme.Length));
				}
			}
			if ( String.IsNullOrEmpty(aP0_AccessToken) )
			{
				// The cleaned token is still written back; callers must read the error list to
				// notice the failure.
				aP1_Errors.Add(new SdtErrorSDT(context, 1), 0);
			}
		}
	}
}
