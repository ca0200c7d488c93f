using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Finds a session of the repository: mode 1 by token, 2 by parent token (and user GUID when given),
	/// 3 by external token, and by application id when it is not 0. None found is an empty session and no
	/// error. A found session is checked and completed as the valid flags ask: status "A" (else error 4),
	/// not expired (else 3), an active user that is not deleted (else 6); then its last access, its user's
	/// roles and the web session "GAMSession".
	/// </summary>
	public class gamgetsessionfromdbandcompletews : GXProcedure
	{
		public gamgetsessionfromdbandcompletews( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 SdtGAMGetSessionFromDBForeach_SDT aP1_Foreach ,
							 SdtGAMGetSessionFromDBValid_SDT aP2_Valid ,
							 ref SdtUserSDT aP3_User ,
							 ref SdtSessionSDT aP4_Session ,
							 out SdtGAMGetSessionFromDBOutput_SDT aP5_Output ,
							 out GXBaseCollection<SdtErrorSDT> aP6_Errors )
		{
			aP5_Output = new SdtGAMGetSessionFromDBOutput_SDT(context);
			aP6_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			short mode = aP1_Foreach.gxTpr_Sessionfromdbmode;
			string key = Key( mode, aP1_Foreach.gxTpr_Token, aP1_Foreach.gxTpr_Parenttoken, aP1_Foreach.gxTpr_Externaltoken);
			SdtSessionSDT session = GAMDataStore.Sessions(aP0_CacheRepository).Find(s => ! String.IsNullOrEmpty(StringUtil.RTrim( key))
				&& ( StringUtil.StrCmp(Key( mode, s.gxTpr_Token, s.gxTpr_Parenttoken, s.gxTpr_Externaltoken), key) == 0 )
				&& ( ( mode != 2 ) || String.IsNullOrEmpty(StringUtil.RTrim( aP1_Foreach.gxTpr_Userguid)) || ( StringUtil.StrCmp(s.gxTpr_User.gxTpr_Guid, aP1_Foreach.gxTpr_Userguid) == 0 ) )
				&& ( ( aP1_Foreach.gxTpr_Applicationid == 0 ) || ( s.gxTpr_Applicationid == aP1_Foreach.gxTpr_Applicationid ) ));
			if ( session == null )
			{
				aP4_Session = new SdtSessionSDT(context);
				return;
			}
			SdtUserSDT user = GAMDataStore.User(aP0_CacheRepository, session.gxTpr_User.gxTpr_Guid);
			session.gxTpr_User = user ?? session.gxTpr_User;
			aP3_User = session.gxTpr_User;
			aP4_Session = session;
			aP5_Output.gxTpr_Applicationdata = session.gxTpr_Shareddata;
			if ( aP2_Valid.gxTpr_Sessionstatus && ( StringUtil.StrCmp(session.gxTpr_Status, "A") != 0 ) )
			{
				aP6_Errors.Add(new SdtErrorSDT(context, 4), 0);
			}
			else if ( aP2_Valid.gxTpr_Sessionexpired && ( session.gxTpr_Expires != DateTime.MinValue ) && ( session.gxTpr_Expires < DateTimeUtil.Now( context) ) )
			{
				aP6_Errors.Add(new SdtErrorSDT(context, 3), 0);
			}
			else if ( aP2_Valid.gxTpr_Uservalid && ( ( user == null ) || ! user.gxTpr_Isactive || user.gxTpr_Isdeleted ) )
			{
				aP6_Errors.Add(new SdtErrorSDT(context, 6), 0);
			}
			if ( aP6_Errors.Count > 0 )
			{
				return;
			}
			if ( aP2_Valid.gxTpr_Updatesession )
			{
				session.gxTpr_Lastaccess = DateTimeUtil.Now( context);
			}
			if ( aP2_Valid.gxTpr_Loaduserroles )
			{
				new gamgetuserroles(context ).execute(  aP0_CacheRepository,  session.gxTpr_User, out GXBaseCollection<SdtRoleSDT> roles) ;
				new gamassignuserrolestosession(context ).execute(  aP0_CacheRepository,  roles, ref  aP4_Session) ;
			}
			if ( aP2_Valid.gxTpr_Savewebsession )
			{
				context.GetSession().Set("GAMSession", session.ToJSonString(false, true));
			}
		}

		static string Key( short mode ,
						   string token ,
						   string parentToken ,
						   string externalToken )
		{
			return ( mode == 1 ) ? token : ( mode == 2 ) ? parentToken : ( mode == 3 ) ? externalToken : "";
		}
	}
}
