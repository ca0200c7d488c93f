using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Creates the session that the parameters describe, with a new standard token, status "A" in mode LOGIN
	/// and "D" otherwise, and the user's roles; it is added to the store and to the web session as
	/// "GAMSession". A user without GUID is error 7.
	/// </summary>
	public class gamsessionapi : GXProcedure
	{
		public gamsessionapi( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 SdtAPISessionParSDT aP1_SessionPar ,
							 ref SdtSessionSDT aP2_Session ,
							 out GXBaseCollection<SdtErrorSDT> aP3_Errors )
		{
			aP3_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			if ( String.IsNullOrEmpty(StringUtil.RTrim( aP1_SessionPar.gxTpr_User.gxTpr_Guid)) )
			{
				aP3_Errors.Add(new SdtErrorSDT(context, 7), 0);
				return;
			}
			aP2_Session = new SdtSessionSDT(context);
			aP2_Session.gxTpr_Token = aP0_CacheRepository.gxTpr_Guid + "!" + Guid.NewGuid().ToString("N");
			aP2_Session.gxTpr_Status = ( StringUtil.StrCmp(aP1_SessionPar.gxTpr_Mode, "LOGIN") == 0 ) ? "A" : "D";
			aP2_Session.gxTpr_Type = aP1_SessionPar.gxTpr_Type;
			aP2_Session.gxTpr_Mode = aP1_SessionPar.gxTpr_Mode;
			aP2_Session.gxTpr_Applicationid = aP1_SessionPar.gxTpr_Applicationid;
			aP2_Session.gxTpr_Externaltoken = aP1_SessionPar.gxTpr_Externaltoken;
			aP2_Session.gxTpr_Expires = aP1_SessionPar.gxTpr_Externalexpires;
			aP2_Session.gxTpr_Lastaccess = DateTimeUtil.Now( context);
			aP2_Session.gxTpr_Scope = aP1_SessionPar.gxTpr_Scope;
			aP2_Session.gxTpr_User = aP1_SessionPar.gxTpr_User;
			aP2_Session.gxTpr_Roles = aP1_SessionPar.gxTpr_User.gxTpr_Roles;
			aP2_Session.gxTpr_Initialproperties = aP1_SessionPar.gxTpr_Sessionjson.gxTpr_Initialproperties;
			aP2_Session.gxTpr_Shareddata = aP1_SessionPar.gxTpr_Shareddata;
			GAMDataStore.AddSession(aP0_CacheRepository, aP2_Session);
			context.GetSession().Set("GAMSession", aP2_Session.ToJSonString(false, true));
		}
	}
}
