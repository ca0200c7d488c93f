/*
 * Replaces a session's role list with the given collection; the repository is not read.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Puts the roles on the session.
	/// </summary>
	public class gamassignuserrolestosession : GXProcedure
	{
		public gamassignuserrolestosession( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 GXBaseCollection<SdtRoleSDT> aP1_Roles ,
							 ref SdtSessionSDT aP2_Session )
		{
			// The collection reference is assigned, not copied, so later changes to it show on the
			// session too.
			aP2_Session.gxTpr_Roles = aP1_Roles;
		}
	}
}
