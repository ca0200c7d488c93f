/*
 * Checks that a token still names a live session by asking gamgetsessionfromdbandcompletews to
 * look it up with both the status and the expiry validation flags set. Every failure is reported
 * as the single error 103.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The session with that token must be found, active and not expired; else error 103.
	/// </summary>
	public class gamvalidalivetoken : GXProcedure
	{
		public gamvalidalivetoken( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 string aP1_Token ,
							 out GXBaseCollection<SdtErrorSDT> aP2_Errors )
		{
			SdtGAMGetSessionFromDBForeach_SDT find = new SdtGAMGetSessionFromDBForeach_SDT(context) { gxTpr_Sessionfromdbmode = 1, gxTpr_Token = aP1_Token };
			SdtGAMGetSessionFromDBValid_SDT valid = new SdtGAMGetSessionFromDBValid_SDT(context) { gxTpr_Sessionstatus = true, gxTpr_Sessionexpired = true };
			SdtUserSDT user = new SdtUserSDT(context);
			SdtSessionSDT session = new SdtSessionSDT(context);
			new gamgetsessionfromdbandcompletews(context ).execute(  aP0_CacheRepository,  find,  valid, ref  user, ref  session, out SdtGAMGetSessionFromDBOutput_SDT output, out  aP2_Errors) ;
			// Errors from the lookup, or a lookup that leaves the fresh session without a token,
			// are all replaced by one error 103. Callers therefore never see the underlying code.
			if ( ( aP2_Errors.Count > 0 ) || String.IsNullOrEmpty(StringUtil.RTrim( session.gxTpr_Token)) )
			{
				aP2_Errors.Clear();
				aP2_Errors.Add(new SdtErrorSDT(context, 103), 0);
			}
		}
	}
}
