/*
 * Filters a requested scope string against the application's permissions and records which gam_
 * scopes survived. The string is split on "+", each part is trimmed and tested, and the kept parts
 * are joined back with "+" into the same ref string. The repository argument is not read, and the
 * error list always comes back empty.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Keeps of the "+"-joined scopes the gam_ ones that the application allows for the OAuth type, with the
	/// flags that gamexpandscopefullcontrol reads ("web" always allows gam_user_data), and every other
	/// scope as it is; the valid scopes tell which gam_ scopes were kept.
	/// </summary>
	public class gamapplicationvalidscopes : GXProcedure
	{
		public gamapplicationvalidscopes( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 SdtApplicationSDT aP1_Application ,
							 string aP2_GAMOauthType ,
							 ref string aP3_Scope ,
							 out SdtGAMApplicationValidScopes_SDT aP4_GAMApplicationValidScopes_SDT ,
							 out GXBaseCollection<SdtErrorSDT> aP5_Errors )
		{
			aP4_GAMApplicationValidScopes_SDT = new SdtGAMApplicationValidScopes_SDT(context);
			aP5_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			// Any OAuth type other than "web" or "v20" makes both flags false, so every gam_ scope
			// is dropped and only the other scopes remain.
			bool web = ( StringUtil.StrCmp(aP2_GAMOauthType, "web") == 0 );
			bool rest = ( StringUtil.StrCmp(aP2_GAMOauthType, "v20") == 0 );
			SdtApplicationSDT app = aP1_Application;
			SdtGAMApplicationValidScopes_SDT valid = aP4_GAMApplicationValidScopes_SDT;
			string kept = "";
			// Example: "gam_user_data+gam_user_roles+openid" for "v20", with REST authentication
			// allowed and REST roles not, gives "gam_user_data+openid", with Userdata true and
			// Userroles false.
			foreach ( string received in GxRegex.Split(aP3_Scope, "\\+") )
			{
				string scope = StringUtil.Trim( received);
				bool allowed;
				switch ( scope )
				{
					case "gam_user_data":
						// The chained assignment records the decision in the flag and also uses it
						// to keep or drop the scope. A repeated scope is kept each time.
						allowed = valid.gxTpr_Userdata = web || ( rest && app.gxTpr_Clientallowremoterestauthentication );
						break;
					case "gam_user_additional_data":
						allowed = valid.gxTpr_Useradditionaldata = ( web && app.gxTpr_Clientallowgetuseradditionaldata ) || ( rest && app.gxTpr_Clientallowgetuseradditionaldatarest );
						break;
					case "gam_session_initial_prop":
						allowed = valid.gxTpr_Sessioninitialprop = ( web && app.gxTpr_Clientallowgetsessioninitialproperties ) || ( rest && app.gxTpr_Clientallowgetsessioninitialpropertiesrest );
						break;
					case "gam_user_roles":
						allowed = valid.gxTpr_Userroles = ( web && app.gxTpr_Clientallowgetuserroles ) || ( rest && app.gxTpr_Clientallowgetuserrolesrest );
						break;
					default:
						// Empty parts, such as those from "a++b" or a trailing "+", are dropped.
						allowed = ! String.IsNullOrEmpty(scope);
						break;
				}
				if ( allowed )
				{
					kept = String.IsNullOrEmpty(kept) ? scope : kept + "+" + scope;
				}
			}
			aP3_Scope = kept;
		}
	}
}
