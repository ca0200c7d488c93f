using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Finds the local user of a remote user: the one with its GUID or, when impersonating, the one with its
	/// name under the given authentication type name. The user takes the local GUID when one is found.
	/// </summary>
	public class gamsearchuserbygamremote : GXProcedure
	{
		public gamsearchuserbygamremote( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 ref SdtUserSDT aP1_User ,
							 string aP2_AuthenticationType ,
							 string aP3_AuthenticationName ,
							 bool aP4_isImpersonate ,
							 ref string aP5_AuthenticationTypeName ,
							 out string aP6_UserGUID ,
							 out bool aP7_UserExist ,
							 out bool aP8_UserIsDeleted ,
							 out GXBaseCollection<SdtErrorSDT> aP9_Errors )
		{
			aP9_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			SdtUserSDT remote = aP1_User;
			string typeName = aP5_AuthenticationTypeName;
			SdtUserSDT found = GAMDataStore.User(aP0_CacheRepository, remote.gxTpr_Guid);
			if ( ( found == null ) && aP4_isImpersonate )
			{
				found = GAMDataStore.Users(aP0_CacheRepository).Find(u => ( StringUtil.StrCmp(u.gxTpr_Name, remote.gxTpr_Name) == 0 ) && ( StringUtil.StrCmp(u.gxTpr_Authenticationtypename, typeName) == 0 ));
			}
			aP7_UserExist = ( found != null );
			aP8_UserIsDeleted = aP7_UserExist && found.gxTpr_Isdeleted;
			if ( aP7_UserExist )
			{
				aP1_User.gxTpr_Guid = found.gxTpr_Guid;
			}
			aP6_UserGUID = aP1_User.gxTpr_Guid;
		}
	}
}
