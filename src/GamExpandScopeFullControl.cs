/*
 * Expands a "fullcontrol" scope in an OAuth scope string into concrete scopes the client
 * application is allowed to request. executePrivate splits the incoming scope on "+" and looks for
 * "fullcontrol", ignoring case and surrounding spaces. If it is absent, the trimmed input is
 * returned as is. If it is found, S111 builds the granted scopes from the application's flags for
 * the given OAuth version and appends every other received scope. The fields hold state shared
 * between executePrivate and S111, so initialize must run before each execution.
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
	public class gamexpandscopefullcontrol : GXProcedure
	{
		/// <summary>
		/// Standalone use: owns a new context and sets IsMain, so cleanup also closes its
		/// connections.
		/// </summary>
		public gamexpandscopefullcontrol()
		{
			context = new GeneXus.Application.GxContext();
			DataStoreUtil.LoadDataStores(context);
			IsMain = true;
			context.SetDefaultTheme("Modern", false);
		}

		/// <summary>
		/// Nested use: shares the caller's context, and cleanup leaves its connections open.
		/// </summary>
		public gamexpandscopefullcontrol(IGxContext context)
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_cacheRepository ,
							SdtApplicationSDT aP1_Application ,
							string aP2_OauthVersion ,
							string aP3_ScopeIN ,
							out string aP4_ScopeOUT )
		{
			this.AV8cacheRepository = aP0_cacheRepository;
			this.AV11Application = aP1_Application;
			this.AV15OauthVersion = aP2_OauthVersion;
			this.AV12ScopeIN = aP3_ScopeIN;
			this.AV13ScopeOUT = "" ;
			initialize();
			executePrivate();
			aP4_ScopeOUT=this.AV13ScopeOUT;
		}

		public string executeUdp( SdtCacheRepository aP0_cacheRepository ,
								 SdtApplicationSDT aP1_Application ,
								 string aP2_OauthVersion ,
								 string aP3_ScopeIN )
		{
			execute(aP0_cacheRepository, aP1_Application, aP2_OauthVersion, aP3_ScopeIN, out aP4_ScopeOUT);
			return AV13ScopeOUT ;
		}

		/// <summary>
		/// Copies the inputs into a fresh instance and runs it through Submit, with
		/// executePrivateCatch as the entry point.
		/// </summary>
		public void executeSubmit( SdtCacheRepository aP0_cacheRepository ,
								  SdtApplicationSDT aP1_Application ,
								  string aP2_OauthVersion ,
								  string aP3_ScopeIN ,
								  out string aP4_ScopeOUT )
		{
			gamexpandscopefullcontrol executePrivateObject = new gamexpandscopefullcontrol();
			executePrivateObject.AV8cacheRepository = aP0_cacheRepository;
			executePrivateObject.AV11Application = aP1_Application;
			executePrivateObject.AV15OauthVersion = aP2_OauthVersion;
			executePrivateObject.AV12ScopeIN = aP3_ScopeIN;
			executePrivateObject.AV13ScopeOUT = "" ;
			executePrivateObject.context.SetSubmitInitialConfig(context);
			executePrivateObject.initialize();
			Submit( executePrivateCatch,executePrivateObject);
			aP4_ScopeOUT=this.AV13ScopeOUT;
		}

		private void executePrivateCatch( object stateInfo )
		{
			try
			{
				((gamexpandscopefullcontrol)stateInfo).executePrivate();
			}
			catch (Exception e)
			{
				// Logs the exception and rethrows it, so the failure still reaches Submit.
				GXUtil.SaveToEventLog("GeneXus 18 U2 - Trunk", e);
				throw;
			}
		}

		void executePrivate( )
		{
			AV9ScopeFullControl = "fullcontrol";
			AV16isFullControlOK = false;
			// The pattern is an escaped "+", so each "+" in the input is a literal separator, e.g.
			// "openid+fullcontrol" gives two items.
			AV20aScopes = GxRegex.Split(AV12ScopeIN,"\\+");
			if ( AV20aScopes.Count > 0 )
			{
				// The collection is 1-based, so the loop runs from 1 to Count inclusive.
				AV18i = 1;
				while ( AV18i <= AV20aScopes.Count )
				{
					AV17ScopeReceived = AV20aScopes.GetString((int)(AV18i));
					if ( StringUtil.StrCmp(StringUtil.Trim( StringUtil.Lower( AV17ScopeReceived)), AV9ScopeFullControl) == 0 )
					{
						AV16isFullControlOK = true;
						// A repeated "fullcontrol" overwrites this, so only the last occurrence's
						// position is skipped when S111 rebuilds the output.
						AV19FullControlPosition = (short)(AV18i);
					}
					AV18i = (short)(AV18i+1);
				}
			}
			if ( AV16isFullControlOK )
			{
				S111 ();
				if (returnInSub)
				{
					cleanup();
					return;
				}
			}
			else
			{
				AV13ScopeOUT = StringUtil.Trim( AV12ScopeIN);
			}
			// When tracing is on, the final scope string is written as a status message.
			if ( AV8cacheRepository.gxTpr_Enabletracing > 0 )
			{
				context.StatusMessage( "GAMTrace-GAMExpandScopeFullControl  &ScopeOUT:" + AV13ScopeOUT);
			}
			cleanup();
		}

		protected void S111( )
		{
			/* 'FULLCONTROL' Routine */
			returnInSub = false;
			// Only "web" and "v20" are matched, by exact comparison. For any other value NewScope
			// keeps the empty string set in initialize.
			if ( StringUtil.StrCmp(AV15OauthVersion, "web") == 0 )
			{
				// Example: with only the additional-data flag set, this branch yields
				// "gam_user_data+gam_user_additional_data".
				AV10NewScope = "gam_user_data";
				if ( AV11Application.gxTpr_Clientallowgetuseradditionaldata )
				{
					AV10NewScope = AV10NewScope + "+gam_user_additional_data";
				}
				if ( AV11Application.gxTpr_Clientallowgetsessioninitialproperties )
				{
					AV10NewScope = AV10NewScope + "+gam_session_initial_prop";
				}
				if ( AV11Application.gxTpr_Clientallowgetuserroles )
				{
					AV10NewScope = AV10NewScope + "+gam_user_roles";
				}
			}
			else if ( StringUtil.StrCmp(AV15OauthVersion, "v20") == 0 )
			{
				// The v20 branch reads the REST variants of the flags. Here gam_user_data is added
				// only when remote REST authentication is allowed.
				if ( AV11Application.gxTpr_Clientallowremoterestauthentication )
				{
					AV10NewScope = "gam_user_data";
				}
				if ( AV11Application.gxTpr_Clientallowgetuseradditionaldatarest )
				{
					AV10NewScope = AV10NewScope + "+gam_user_additional_data";
				}
				if ( AV11Application.gxTpr_Clientallowgetsessioninitialpropertiesrest )
				{
					AV10NewScope = AV10NewScope + "+gam_session_initial_prop";
				}
				if ( AV11Application.gxTpr_Clientallowgetuserrolesrest )
				{
					AV10NewScope = AV10NewScope + "+gam_user_roles";
				}
			}
			AV13ScopeOUT = AV10NewScope;
			// Re-appends each received scope except the "fullcontrol" entry, trimmed but not
			// lowercased. Example: input "openid+FullControl+ profile" with the web flags above
			// gives "gam_user_data+gam_user_additional_data+openid+profile".
			if ( AV20aScopes.Count > 1 )
			{
				AV18i = 1;
				while ( AV18i <= AV20aScopes.Count )
				{
					if ( AV19FullControlPosition != AV18i )
					{
						AV13ScopeOUT = AV13ScopeOUT + "+" + StringUtil.Trim( AV20aScopes.GetString((int)(AV18i)));
					}
					AV18i = (short)(AV18i+1);
				}
			}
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
		/// Resets the working fields and creates an empty scope collection, which executePrivate
		/// needs before it can split the input.
		/// </summary>
		public override void initialize( )
		{
			AV13ScopeOUT = "";
			AV9ScopeFullControl = "";
			AV20aScopes = new GxSimpleCollection<string>();
			AV17ScopeReceived = "";
			AV10NewScope = "";
			this.context.Gx_err = 0;
		}

		private short AV18i ;
		private short AV19FullControlPosition ;
		private string AV15OauthVersion ;
		private string AV9ScopeFullControl ;
		private string AV17ScopeReceived ;
		private string AV10NewScope ;
		private bool AV16isFullControlOK ;
		private bool returnInSub ;
		private string AV12ScopeIN ;
		private string AV13ScopeOUT ;
		private string aP4_ScopeOUT ;
		private GxSimpleCollection<string> AV20aScopes ;
		private SdtCacheRepository AV8cacheRepository ;
		private SdtApplicationSDT AV11Application ;
	}

}
