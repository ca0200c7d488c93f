/*
 * Gets the script path of the current HTTP request and rebuilds it so that each directory segment
 * is URL-encoded. The path first goes through cleanscriptpath. If the result is longer than one
 * character, it is split on "/". Empty segments are dropped, and each remaining segment is encoded
 * with gamurlencode and joined behind a leading "/". When tracing is enabled, the path is logged
 * before and after this rework.
 */
using GeneXus.Application;
using GeneXus.Utils;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Http.Server;
using GeneXus.Procedure;
using System;

namespace GeneXus.Security.API
{
	public class getscriptpathtocookie : GXProcedure
	{
		public getscriptpathtocookie()
		{
			context = new GeneXus.Application.GxContext();
			DataStoreUtil.LoadDataStores(context);
			IsMain = true;
			context.SetDefaultTheme("Modern", false);
		}

		public getscriptpathtocookie(IGxContext context)
		{
			this.context = context;
			IsMain = false;
		}

		/// <summary>
		/// The incoming ScriptPath value is replaced by the request's path, so it is effectively
		/// output only.
		/// </summary>
		public void execute( SdtCacheRepository aP0_CacheRepository ,
							ref string aP1_ScriptPath )
		{
			this.AV10CacheRepository = aP0_CacheRepository;
			this.AV8ScriptPath = aP1_ScriptPath;
			initialize();
			executePrivate();
			aP1_ScriptPath=this.AV8ScriptPath;
		}

		public string executeUdp( SdtCacheRepository aP0_CacheRepository )
		{
			execute(aP0_CacheRepository, ref aP1_ScriptPath);
			return AV8ScriptPath ;
		}

		public void executeSubmit( SdtCacheRepository aP0_CacheRepository ,
								  ref string aP1_ScriptPath )
		{
			getscriptpathtocookie executePrivateObject = new getscriptpathtocookie();
			executePrivateObject.AV10CacheRepository = aP0_CacheRepository;
			executePrivateObject.AV8ScriptPath = aP1_ScriptPath;
			executePrivateObject.context.SetSubmitInitialConfig(context);
			executePrivateObject.initialize();
			Submit( executePrivateCatch,executePrivateObject);
			aP1_ScriptPath=this.AV8ScriptPath;
		}

		private void executePrivateCatch( object stateInfo )
		{
			try
			{
				((getscriptpathtocookie)stateInfo).executePrivate();
			}
			catch (Exception e)
			{
				GXUtil.SaveToEventLog("GeneXus 18 U2 - Trunk", e);
				throw;
			}
		}

		void executePrivate( )
		{
			// AV9HTTPRequest is created in initialize over this procedure's context, so it
			// reflects the request of whichever context is in use.
			AV8ScriptPath = AV9HTTPRequest.ScriptPath;
			if ( AV10CacheRepository.gxTpr_Enabletracing > 0 )
			{
				context.StatusMessage( "GAMTrace-GetScriptPathToCookie - Initial ScriptPath:" + AV8ScriptPath);
			}
			new cleanscriptpath(context ).execute( ref  AV8ScriptPath) ;
			// A path of zero or one character, such as "/", is returned as cleanscriptpath left
			// it.
			if ( StringUtil.Len( AV8ScriptPath) > 1 )
			{
				AV12aVar = GxRegex.Split(AV8ScriptPath,"/");
				if ( AV12aVar.Count > 0 )
				{
					AV14BuildScriptPath = "";
					AV17GXV1 = 1;
					while ( AV17GXV1 <= AV12aVar.Count )
					{
						AV13Directory = (string)(AV12aVar.Item(AV17GXV1));
						// Skipping blank segments drops doubled, leading and trailing slashes. For
						// example, "/app//dir/" rebuilds as "/app/dir".
						if ( !String.IsNullOrEmpty(StringUtil.RTrim( AV13Directory)) )
						{
							AV14BuildScriptPath = AV14BuildScriptPath + "/";
							GXt_char1 = AV14BuildScriptPath;
							// gamurlencode writes its result to the out argument, so the value
							// copied into GXt_char1 just before is overwritten. Only the encoded
							// segment is then appended.
							new gamurlencode(context ).execute(  AV13Directory, out  GXt_char1) ;
							AV14BuildScriptPath = AV14BuildScriptPath + GXt_char1;
						}
						AV17GXV1 = (int)(AV17GXV1+1);
					}
					AV8ScriptPath = AV14BuildScriptPath;
				}
			}
			if ( AV10CacheRepository.gxTpr_Enabletracing > 0 )
			{
				context.StatusMessage( "GAMTrace-GetScriptPathToCookie - Clean ScriptPath:" + AV8ScriptPath);
			}
			cleanup();
		}

		public override void cleanup( )
		{
			CloseOpenCursors();
			if (IsMain)
			{
				context.CloseConnections();
			}
			ExitApp();
		}

		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Creates the request wrapper and the split collection that executePrivate relies on, so
		/// it must run before executePrivate.
		/// </summary>
		public override void initialize( )
		{
			AV9HTTPRequest = new GxHttpRequest( context);
			AV12aVar = new GxSimpleCollection<string>();
			AV14BuildScriptPath = "";
			AV13Directory = "";
			GXt_char1 = "";
			this.context.Gx_err = 0;
		}

		private int AV17GXV1 ;
		private string GXt_char1 ;
		private string AV8ScriptPath ;
		private string AV14BuildScriptPath ;
		private string AV13Directory ;
		private string aP1_ScriptPath ;
		private GxHttpRequest AV9HTTPRequest ;
		private GxSimpleCollection<string> AV12aVar ;
		private SdtCacheRepository AV10CacheRepository ;
	}

}
