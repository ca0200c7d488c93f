/*
 * Emits audit lines through gamgenerategenerallog, one call per event, in the order insert,
 * update, authenticate, so one call logs between one and three lines. The repository is not read.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Logs the user's authentication events, each with the user's GUID: User-Insert and User-Update as
	/// flagged, and User-Authenticate always.
	/// </summary>
	public class gamauthenticationuserexecuteevents : GXProcedure
	{
		public gamauthenticationuserexecuteevents( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 SdtUserSDT aP1_User ,
							 SdtGAMAuthenticationUserExecuteEventsSDT aP2_GAMAuthenticationUserExecuteEventsSDT )
		{
			if ( aP2_GAMAuthenticationUserExecuteEventsSDT.gxTpr_Userinserted )
			{
				new gamgenerategenerallog(context ).execute(  "GAMAuthenticationUserExecuteEvents", "User-Insert " + aP1_User.gxTpr_Guid) ;
			}
			if ( aP2_GAMAuthenticationUserExecuteEventsSDT.gxTpr_Userupdated )
			{
				new gamgenerategenerallog(context ).execute(  "GAMAuthenticationUserExecuteEvents", "User-Update " + aP1_User.gxTpr_Guid) ;
			}
			// Runs unconditionally, so this line is logged even when both flags are false.
			new gamgenerategenerallog(context ).execute(  "GAMAuthenticationUserExecuteEvents", "User-Authenticate " + aP1_User.gxTpr_Guid) ;
		}
	}
}
