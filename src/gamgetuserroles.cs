/*
 * Reads roles from the stored user record rather than from the passed user, so any roles already
 * on the argument are ignored.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The roles of the user record with the user's GUID.
	/// </summary>
	public class gamgetuserroles : GXProcedure
	{
		public gamgetuserroles( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 SdtUserSDT aP1_User ,
							 out GXBaseCollection<SdtRoleSDT> aP2_Roles )
		{
			aP2_Roles = new GXBaseCollection<SdtRoleSDT>( context, "RoleSDT", "");
			// A blank GUID, or one not in the store, gives an empty list and no error.
			SdtUserSDT user = GAMDataStore.User(aP0_CacheRepository, aP1_User.gxTpr_Guid);
			if ( user != null )
			{
				// The roles are added to a new collection, so adding to or removing from the
				// result leaves the stored user's list unchanged.
				aP2_Roles.AddRange(user.gxTpr_Roles);
			}
		}
	}
}
