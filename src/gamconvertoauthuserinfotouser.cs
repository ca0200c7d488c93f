/*
 * Maps OAuth 2.0 user info onto a new user record: username becomes name, along with the GUID,
 * email, first and last names, and each role name. Initial properties and application data are not
 * copied.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The remote user info as a user, also put in the external authentication output; error 7 when it has no GUID.
	/// </summary>
	public class gamconvertoauthuserinfotouser : GXProcedure
	{
		public gamconvertoauthuserinfotouser( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 SdtOauth20UserInfoSDT aP1_Oauth20UserInfoSDT ,
							 ref SdtGAMExternalAuthenticationOutputSDT aP2_GAMExternalAuthenticationOutput ,
							 out SdtUserSDT aP3_User ,
							 out GXBaseCollection<SdtErrorSDT> aP4_Errors )
		{
			aP4_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			aP3_User = new SdtUserSDT(context);
			aP3_User.gxTpr_Guid = aP1_Oauth20UserInfoSDT.gxTpr_Guid;
			aP3_User.gxTpr_Name = aP1_Oauth20UserInfoSDT.gxTpr_Username;
			aP3_User.gxTpr_Email = aP1_Oauth20UserInfoSDT.gxTpr_Email;
			aP3_User.gxTpr_Firstname = aP1_Oauth20UserInfoSDT.gxTpr_First_name;
			aP3_User.gxTpr_Lastname = aP1_Oauth20UserInfoSDT.gxTpr_Last_name;
			foreach ( string name in aP1_Oauth20UserInfoSDT.gxTpr_Roles )
			{
				// Only the name is set, so the role id stays 0.
				aP3_User.gxTpr_Roles.Add(new SdtRoleSDT(context) { gxTpr_Name = name }, 0);
			}
			// Set before the GUID check, so the output holds the user even when error 7 is raised.
			aP2_GAMExternalAuthenticationOutput.gxTpr_User = aP3_User;
			// Because of RTrim, a GUID made only of spaces counts as missing.
			if ( String.IsNullOrEmpty(StringUtil.RTrim( aP3_User.gxTpr_Guid)) )
			{
				aP4_Errors.Add(new SdtErrorSDT(context, 7), 0);
			}
		}
	}
}
