/*
 * Builds an OAuth 2.0 user-info answer from a session. Each group of fields is copied only when
 * its flag in the valid scopes is set: user data, additional application data, the session's
 * initial properties and role names. Any group whose scope is off keeps the value it had in the
 * freshly created SdtOauth20UserInfoSDT.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The user info of the session's user, as far as the valid scopes allow: user data, additional
	/// (application) data, the session's initial properties and the session's role names.
	/// </summary>
	public class gamoauth20buildresponseuserinfo : GXProcedure
	{
		public gamoauth20buildresponseuserinfo( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 SdtGAMApplicationValidScopes_SDT aP1_GAMApplicationValidScopes_SDT ,
							 SdtSessionSDT aP2_Session ,
							 string aP3_ApplicationData ,
							 out SdtOauth20UserInfoSDT aP4_Oauth20UserInfoSDT ,
							 out GXBaseCollection<SdtErrorSDT> aP5_Errors )
		{
			aP4_Oauth20UserInfoSDT = new SdtOauth20UserInfoSDT(context);
			aP5_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			// Read only inside the user-data branch, so the session must carry a user whenever
			// that scope is set.
			SdtUserSDT user = aP2_Session.gxTpr_User;
			if ( aP1_GAMApplicationValidScopes_SDT.gxTpr_Userdata )
			{
				aP4_Oauth20UserInfoSDT.gxTpr_Guid = user.gxTpr_Guid;
				aP4_Oauth20UserInfoSDT.gxTpr_Username = user.gxTpr_Name;
				aP4_Oauth20UserInfoSDT.gxTpr_Email = user.gxTpr_Email;
				aP4_Oauth20UserInfoSDT.gxTpr_First_name = user.gxTpr_Firstname;
				aP4_Oauth20UserInfoSDT.gxTpr_Last_name = user.gxTpr_Lastname;
			}
			if ( aP1_GAMApplicationValidScopes_SDT.gxTpr_Useradditionaldata )
			{
				aP4_Oauth20UserInfoSDT.gxTpr_Application_data = aP3_ApplicationData;
			}
			if ( aP1_GAMApplicationValidScopes_SDT.gxTpr_Sessioninitialprop )
			{
				aP4_Oauth20UserInfoSDT.gxTpr_Initial_properties = aP2_Session.gxTpr_Initialproperties;
			}
			if ( aP1_GAMApplicationValidScopes_SDT.gxTpr_Userroles )
			{
				// Appends the name of each session role, in session order, to the result's role
				// list.
				aP4_Oauth20UserInfoSDT.gxTpr_Roles.AddRange(aP2_Session.gxTpr_Roles.ConvertAll(role => role.gxTpr_Name));
			}
		}
	}
}
