/*
 * Checks that an OAuth protocol number is in the repository's enabled list. It returns an empty
 * error collection when the number is found, and a single error 240 when it is not.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Error 240 unless the repository has that OAuth protocol among its enabled ones.
	/// </summary>
	public class gamvalidrepositoryoauthprotocolenable : GXProcedure
	{
		public gamvalidrepositoryoauthprotocolenable( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 short aP1_OAuthProtocol ,
							 out GXBaseCollection<SdtErrorSDT> aP2_Errors )
		{
			aP2_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			if ( ! aP0_CacheRepository.gxTpr_Oauthprotocols.Contains(aP1_OAuthProtocol) )
			{
				SdtErrorSDT error = new SdtErrorSDT(context, 240);
				// Fills %1 of the error's message with "OAuth protocol " and the number. For
				// example, with the template "%1 is not enabled." and protocol 2, it reads "OAuth
				// protocol 2 is not enabled."
				error.gxTpr_Message = StringUtil.Format( error.gxTpr_Message, "OAuth protocol " + aP1_OAuthProtocol, "", "", "", "", "", "", "", "");
				aP2_Errors.Add(error, 0);
			}
		}
	}
}
