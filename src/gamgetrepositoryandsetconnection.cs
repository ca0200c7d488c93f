using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The repository with that GUID; an empty GUID takes the first repository and is set to its GUID.
	/// </summary>
	public class gamgetrepositoryandsetconnection : GXProcedure
	{
		public gamgetrepositoryandsetconnection( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( bool aP0_SetConnection ,
							 ref string aP1_RepositoryGUID ,
							 out SdtCacheRepository aP2_CacheRepository ,
							 out GXBaseCollection<SdtErrorSDT> aP3_Errors )
		{
			aP3_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			aP2_CacheRepository = GAMDataStore.GetRepository(aP1_RepositoryGUID);
			if ( aP2_CacheRepository == null )
			{
				aP2_CacheRepository = new SdtCacheRepository(context);
				aP3_Errors.Add(new SdtErrorSDT(context, 2), 0);
			}
			else
			{
				aP1_RepositoryGUID = aP2_CacheRepository.gxTpr_Guid;
			}
		}
	}
}
