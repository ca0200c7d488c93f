using System;
using System.IO;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The web application that this service is: the application whose GUID application.gam, in the current directory, names; error 39 when there is none.
	/// </summary>
	public class gamgetwebapplication : GXProcedure
	{
		public gamgetwebapplication( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 out SdtApplicationSDT aP1_Application ,
							 out GXBaseCollection<SdtErrorSDT> aP2_Errors )
		{
			aP2_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			aP1_Application = new SdtApplicationSDT(context);
			SdtApplicationSDT named = new SdtApplicationSDT(context);
			named.FromJSonString(File.Exists("application.gam") ? File.ReadAllText("application.gam") : "", null);
			new gamgetcacheapplicationdata(context ).execute(  aP0_CacheRepository,  0,  named.gxTpr_Guid, "", ref  aP1_Application) ;
			if ( String.IsNullOrEmpty(StringUtil.RTrim( aP1_Application.gxTpr_Guid)) )
			{
				aP2_Errors.Add(new SdtErrorSDT(context, 39), 0);
			}
		}
	}
}
