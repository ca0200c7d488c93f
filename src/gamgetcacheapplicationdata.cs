using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The repository's application with that id, or with that GUID or client id when given; the application is left unchanged when there is none.
	/// </summary>
	public class gamgetcacheapplicationdata : GXProcedure
	{
		public gamgetcacheapplicationdata( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 long aP1_ApplicationId ,
							 string aP2_ApplicationGUID ,
							 string aP3_ClientId ,
							 ref SdtApplicationSDT aP4_Application )
		{
			foreach ( SdtApplicationSDT application in aP0_CacheRepository.gxTpr_Application )
			{
				if ( ( ( aP1_ApplicationId != 0 ) && ( application.gxTpr_Id == aP1_ApplicationId ) )
					|| ( ! String.IsNullOrEmpty(StringUtil.RTrim( aP2_ApplicationGUID)) && ( StringUtil.StrCmp(application.gxTpr_Guid, aP2_ApplicationGUID) == 0 ) )
					|| ( ! String.IsNullOrEmpty(StringUtil.RTrim( aP3_ClientId)) && ( StringUtil.StrCmp(application.gxTpr_Clientid, aP3_ClientId) == 0 ) ) )
				{
					aP4_Application = application;
					return;
				}
			}
		}
	}
}
