using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The repository's authentication type of that name, in any case, with the name set to its stored form;
	/// an empty name takes the first type. Valid when one is found.
	/// </summary>
	public class gamvalidrepositoryauthenticationtype : GXProcedure
	{
		public gamvalidrepositoryauthenticationtype( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 bool aP1_IsMaster ,
							 out string aP2_MasterAuthRepositoryGUID ,
							 ref string aP3_AuthenticationTypeName ,
							 out SdtCacheRepository_Authentication aP4_AuthenticationType ,
							 out bool aP5_isValid )
		{
			string name = StringUtil.Trim( aP3_AuthenticationTypeName);
			SdtCacheRepository_Authentication found = aP0_CacheRepository.gxTpr_Authentication.Find(a => String.IsNullOrEmpty(name) || String.Equals(StringUtil.Trim( a.gxTpr_Name), name, StringComparison.OrdinalIgnoreCase));
			aP2_MasterAuthRepositoryGUID = aP0_CacheRepository.gxTpr_Guid;
			aP4_AuthenticationType = found ?? new SdtCacheRepository_Authentication(context);
			aP5_isValid = ( found != null );
			if ( aP5_isValid )
			{
				aP3_AuthenticationTypeName = found.gxTpr_Name;
			}
		}
	}
}
