using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The client id in the fourth part of an SSO REST token must belong to an application of the repository; else error 39.
	/// </summary>
	public class gamtokenssorestvalidappclientid : GXProcedure
	{
		public gamtokenssorestvalidappclientid( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 string aP1_AccessToken ,
							 GxSimpleCollection<string> aP2_GAMArraySpecialToken ,
							 out GXBaseCollection<SdtErrorSDT> aP3_Errors )
		{
			new gamgetapplicationbyclientid(context ).execute(  aP0_CacheRepository,  aP2_GAMArraySpecialToken.Item(4), out SdtApplicationSDT application, out  aP3_Errors) ;
		}
	}
}
