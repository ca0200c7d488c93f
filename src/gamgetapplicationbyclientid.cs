/*
 * Looks up an application by client id alone; it passes id 0 and an empty GUID to
 * gamgetcacheapplicationdata, so neither of those can match.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The repository's application with that client id; error 39 when there is none.
	/// </summary>
	public class gamgetapplicationbyclientid : GXProcedure
	{
		public gamgetapplicationbyclientid( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 string aP1_ClientId ,
							 out SdtApplicationSDT aP2_Application ,
							 out GXBaseCollection<SdtErrorSDT> aP3_Errors )
		{
			aP3_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			aP2_Application = new SdtApplicationSDT(context);
			new gamgetcacheapplicationdata(context ).execute(  aP0_CacheRepository,  0, "",  aP1_ClientId, ref  aP2_Application) ;
			// When nothing matches, the new empty application is left in place, so an empty client
			// id means "not found". A blank client id argument also ends here with error 39.
			if ( String.IsNullOrEmpty(StringUtil.RTrim( aP2_Application.gxTpr_Clientid)) )
			{
				aP3_Errors.Add(new SdtErrorSDT(context, 39), 0);
			}
		}
	}
}
