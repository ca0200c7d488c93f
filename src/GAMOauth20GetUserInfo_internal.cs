/*
 * Answers an OAuth 2.0 userinfo request over HTTP. The access token comes from the Authorization
 * header on GET or from the access_token value on POST, and any other method except OPTIONS is
 * refused with 417. executePrivate then runs VALIDREQUESTTYPE, VALIDOAUTHACCESS, VALIDTOKEN and
 * VALIDAPPLICATIONANDSCOPE in a fixed order, and each one reads what the one before left in the
 * instance fields: the repository, the application, the session and the shared error list
 * AV13Errors. With no errors the user info is returned as JSON, encrypted when the application has
 * a client encryption key; otherwise the first error is returned. returnInSub makes executePrivate
 * stop early, LASTSTEP writes the body, and initialize must run before executePrivate so that
 * every field exists.
 */
using System;
using System.Data;
using System.Runtime;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// One instance handles one request. Its fields are working state for a single run and are set
	/// fresh by initialize, which execute calls first.
	/// </summary>
	public class gamoauth20getuserinfo_internal : GXProcedure
	{
		/// <summary>
		/// Builds its own context and loads the data stores, so this instance owns the connections;
		/// IsMain true makes cleanup close them.
		/// </summary>
		public gamoauth20getuserinfo_internal( )
		{
			context = new GeneXus.Application.GxContext();
			GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
			IsMain = true;
			context.SetDefaultTheme("Modern", false);
		}

		/// <summary>
		/// Runs inside a caller's context; IsMain false makes cleanup leave the shared connections
		/// open.
		/// </summary>
		public gamoauth20getuserinfo_internal( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		/// <summary>
		/// The OAuth type given here is used later by the scope expansion and scope validation in
		/// VALIDAPPLICATIONANDSCOPE.
		/// </summary>
		public void execute( string aP0_GAMOauthType )
		{
			this.AV39GAMOauthType = aP0_GAMOauthType;
			initialize();
			executePrivate();
		}

		/// <summary>
		/// Runs the same work on a fresh instance, which is handed to Submit with
		/// executePrivateCatch as the callback; that instance's context first takes the submit
		/// settings of this one.
		/// </summary>
		public void executeSubmit( string aP0_GAMOauthType )
		{
			gamoauth20getuserinfo_internal objgamoauth20getuserinfo_internal;
			objgamoauth20getuserinfo_internal = new gamoauth20getuserinfo_internal();
			objgamoauth20getuserinfo_internal.AV39GAMOauthType = aP0_GAMOauthType;
			objgamoauth20getuserinfo_internal.context.SetSubmitInitialConfig(context);
			objgamoauth20getuserinfo_internal.initialize();
			Submit( executePrivateCatch, objgamoauth20getuserinfo_internal);
		}

		/// <summary>
		/// An exception from the submitted run is written to the event log and then rethrown, so it
		/// is both recorded and still propagated.
		/// </summary>
		private void executePrivateCatch( object stateInfo )
		{
			try
			{
				((gamoauth20getuserinfo_internal)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("GeneXus 18 U2 - Trunk", e);
				throw;
			}
		}

		/// <summary>
		/// After each subroutine call, returnInSub is checked; when it is true the run ends with
		/// cleanup, and no later step, not even LASTSTEP, runs from here.
		/// </summary>
		void executePrivate( )
		{
			// The general settings are read first because their tracing flag gates every trace
			// line, including those written before any repository is known.
			new gamgetgamgeneralsetting(context ).execute( out  AV16GAMGeneralSettingSDT) ;
			if ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 )
			{
				context.StatusMessage( "GAMTrace-==+++GAMOauth20GetUserInfo_internal ====== START ---");
			}
			AV8AccessToken = "";
			// An OPTIONS request ends here with only cleanup: no status is set and no body is
			// added.
			if ( StringUtil.StrCmp(AV22HttpRequest.Method, "OPTIONS") == 0 )
			{
				cleanup();
				if (true) return;
			}
			if ( StringUtil.StrCmp(AV22HttpRequest.Method, "GET") == 0 )
			{
				// An empty header is only logged, not rejected. With AV8AccessToken empty,
				// VALIDREQUESTTYPE later tries to obtain a token from the client_id and key values
				// instead.
				AV8AccessToken = AV22HttpRequest.GetHeader("Authorization");
				if ( String.IsNullOrEmpty(StringUtil.RTrim( AV8AccessToken)) )
				{
					new gamgenerategenerallog(context ).execute(  AV43Pgmname, "in the userinfo service cannot read header Authorization empty.");
				}
			}
			else
			{
				if ( StringUtil.StrCmp(AV22HttpRequest.Method, "POST") == 0 )
				{
					// An empty value leads to the same client_id and key fallback in
					// VALIDREQUESTTYPE as an empty header does on GET.
					AV8AccessToken = AV22HttpRequest.GetValue("access_token");
					if ( String.IsNullOrEmpty(StringUtil.RTrim( AV8AccessToken)) )
					{
						new gamgenerategenerallog(context ).execute(  AV43Pgmname, "in the userinfo service cannot read access_token empty.");
					}
				}
				else
				{
					// Any method other than OPTIONS, GET or POST gets error code 48, with its
					// message taken from the error domain, status 417 and the error's JSON as the
					// body.
					AV12Error = new SdtErrorSDT(context);
					AV12Error.gxTpr_Code = 48;
					AV12Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code);
					AV13Errors.Add(AV12Error, 0);
					AV36StringResponse = ((SdtErrorSDT)AV13Errors.Item(1)).ToJSonString(false, true);
					AV35StatusCode = 417;
					AV23HttpResponse.Response.StatusCode = (int)(AV35StatusCode);
					/* Execute user subroutine: 'LASTSTEP' */
					S201 ();
					if ( returnInSub )
					{
						cleanup();
						if (true) return;
					}
					cleanup();
					if (true) return;
				}
			}
			if ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 )
			{
				context.StatusMessage( "GAMTrace-GAMOauth20GetUserInfo_internal - Method: "+AV22HttpRequest.Method);
				// The token itself never reaches the trace; MaskedForTrace shows only whether one
				// was found.
				context.StatusMessage( "GAMTrace-GAMOauth20GetUserInfo_internal - Access_Token:"+MaskedForTrace( AV8AccessToken));
			}
			// The checks are nested so that each one runs only while AV13Errors is empty.
			// VALIDOAUTHACCESS is the exception: it runs after VALIDREQUESTTYPE whatever errors
			// that step left.
			if ( AV13Errors.Count == 0 )
			{
				/* Execute user subroutine: 'VALIDREQUESTTYPE' */
				S111 ();
				if ( returnInSub )
				{
					cleanup();
					if (true) return;
				}
				/* Execute user subroutine: 'VALIDOAUTHACCESS' */
				S191 ();
				if ( returnInSub )
				{
					cleanup();
					if (true) return;
				}
				if ( AV13Errors.Count == 0 )
				{
					/* Execute user subroutine: 'VALIDTOKEN' */
					S131 ();
					if ( returnInSub )
					{
						cleanup();
						if (true) return;
					}
					if ( AV13Errors.Count == 0 )
					{
						/* Execute user subroutine: 'VALIDAPPLICATIONANDSCOPE' */
						S181 ();
						if ( returnInSub )
						{
							cleanup();
							if (true) return;
						}
						if ( AV13Errors.Count == 0 )
						{
							// The user info is built from the repository, the valid scopes from
							// VALIDAPPLICATIONANDSCOPE, the session chosen by VALIDTOKEN and the
							// application data that the last session lookup left. The call
							// replaces AV13Errors with its own list.
							new gamoauth20buildresponseuserinfo(context ).execute(  AV11CacheRepository,  AV14GAMApplicationValidScopes_SDT,  AV34Session,  AV18GAMGetSessionFromDBOutput_SDT.gxTpr_Applicationdata, out  AV27Oauth20UserInfoSDT, out  AV13Errors) ;
							// The log covers both an error list and an empty user GUID, but only
							// the error list decides which branch below is taken.
							if ( ( AV13Errors.Count != 0 ) || String.IsNullOrEmpty(StringUtil.RTrim( AV27Oauth20UserInfoSDT.gxTpr_Guid)) )
							{
								new gamgenerategenerallog(context ).execute(  AV43Pgmname, "generating UserInfo - Errors:"+AV13Errors.ToJSonString(false));
							}
						}
					}
				}
			}
			if ( AV13Errors.Count == 0 )
			{
				AV36StringResponse = AV27Oauth20UserInfoSDT.ToJSonString(false, true);
				// When the application has a client encryption key, the JSON is replaced by its
				// Encrypt64 form under that key. It is the same key that Decrypt64 uses on the key
				// value in VALIDREQUESTTYPE.
				if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV9Application.gxTpr_Clientencryptionkey)) )
				{
					AV36StringResponse = Encrypt64( AV36StringResponse, AV9Application.gxTpr_Clientencryptionkey);
				}
			}
			else
			{
				// Only the first error is sent as the body; any others appear only in the trace
				// that LASTSTEP writes.
				AV36StringResponse = ((SdtErrorSDT)AV13Errors.Item(1)).ToJSonString(false, true);
				AV35StatusCode = 417;
				AV23HttpResponse.Response.StatusCode = (int)(AV35StatusCode);
			}
			/* Execute user subroutine: 'LASTSTEP' */
			S201 ();
			if ( returnInSub )
			{
				cleanup();
				if (true) return;
			}
			cleanup();
		}

		/// <summary>
		/// Works out the repository and the access token, and whether the token is an SSO rest
		/// token. With no token from the request, it reads the client_id and key values, connects
		/// the repository and looks up the application by client id; the application's encryption
		/// key then decrypts the key value into the access token. An SSO rest token also loads the
		/// application and sets AV25isSSORest_Server when the application's mode is "server". Any
		/// other token only resolves the repository in GETREPOSITORYGUID.
		/// </summary>
		protected void S111( )
		{
			/* 'VALIDREQUESTTYPE' Routine */
			returnInSub = false;
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==ValidRequestType ++++++");
			}
			// The method here is GET or POST, since executePrivate has already returned for every
			// other one.
			if ( StringUtil.StrCmp(AV22HttpRequest.Method, "GET") == 0 )
			{
				AV21GUIDRepServer = AV22HttpRequest.GetHeader("Repository");
			}
			else
			{
				AV21GUIDRepServer = AV22HttpRequest.GetValue("repository");
			}
			if ( String.IsNullOrEmpty(StringUtil.RTrim( AV8AccessToken)) )
			{
				if ( StringUtil.StrCmp(AV22HttpRequest.Method, "GET") == 0 )
				{
					AV10ApplicationCliId = AV22HttpRequest.GetHeader("Client_id");
					AV20GAMRemoteParamKey = AV22HttpRequest.GetHeader("Key");
				}
				else
				{
					AV10ApplicationCliId = AV22HttpRequest.GetValue("client_id");
					AV20GAMRemoteParamKey = AV22HttpRequest.GetValue("key");
				}
				// The repository GUID goes in by ref, so the call can replace it. On success
				// AV11CacheRepository is loaded, and that makes GETREPOSITORYGUID skip its own
				// connection later.
				new gamgetrepositoryandsetconnection(context ).execute(  false, ref  AV21GUIDRepServer, out  AV11CacheRepository, out  AV13Errors) ;
				if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
				{
					context.StatusMessage( "GAMTrace-Client_id:"+AV10ApplicationCliId);
					context.StatusMessage( "GAMTrace-Repository:"+AV21GUIDRepServer);
					context.StatusMessage( "GAMTrace-Key:"+MaskedForTrace( AV20GAMRemoteParamKey));
				}
				if ( AV13Errors.Count == 0 )
				{
					new gamgetapplicationbyclientid(context ).execute(  AV11CacheRepository,  AV10ApplicationCliId, out  AV9Application, out  AV13Errors) ;
					if ( ( AV13Errors.Count == 0 ) && ! String.IsNullOrEmpty(StringUtil.RTrim( AV9Application.gxTpr_Clientencryptionkey)) )
					{
						// If the lookup failed or the application has no encryption key,
						// AV8AccessToken stays empty and is passed to cleanaccesstoken that way.
						AV8AccessToken = Decrypt64( AV20GAMRemoteParamKey, AV9Application.gxTpr_Clientencryptionkey);
					}
				}
				if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
				{
					context.StatusMessage( "GAMTrace-Access_token:"+MaskedForTrace( AV8AccessToken));
				}
				// As with every call that outputs AV13Errors, the out parameter replaces the list,
				// so it now holds only this call's errors.
				new cleanaccesstoken(context ).execute( ref  AV8AccessToken, out  AV13Errors) ;
			}
			else
			{
				new cleanaccesstoken(context ).execute( ref  AV8AccessToken, out  AV13Errors) ;
			}
			// Cleared before the checks, so a token that is not SSO rest, or an application not in
			// server mode, steers VALIDTOKEN away from the server path.
			AV25isSSORest_Server = false;
			if ( AV13Errors.Count == 0 )
			{
				// The token is split into a server token, an SSO rest token and an array of parts,
				// and AV24isSSORest reports whether it has that form. The parts feed the client id
				// fallback below and VALIDTOKENSSOREST_ISNOTSERVER.
				new gamspecialtokenisssorest(context ).execute(  AV8AccessToken, out  AV33ServerToken, out  AV37TokenSSORest, out  AV15GAMArraySpecialToken, out  AV24isSSORest) ;
				if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
				{
					context.StatusMessage( "GAMTrace-&isSSORest:"+StringUtil.BoolToStr( AV24isSSORest));
					context.StatusMessage( "GAMTrace-&ServerToken:"+MaskedForTrace( AV33ServerToken)+":");
					context.StatusMessage( "GAMTrace-&TokenSSORest:"+MaskedForTrace( AV37TokenSSORest)+":");
				}
				if ( AV24isSSORest )
				{
					if ( String.IsNullOrEmpty(StringUtil.RTrim( AV21GUIDRepServer)) )
					{
						if ( StringUtil.StrCmp(AV22HttpRequest.Method, "GET") == 0 )
						{
							AV21GUIDRepServer = AV22HttpRequest.GetHeader("Repository");
						}
						else
						{
							AV21GUIDRepServer = AV22HttpRequest.GetValue("repository");
						}
					}
					/* Execute user subroutine: 'GETREPOSITORYGUID' */
					S121 ();
					if (returnInSub) return;
					// The client id comes first from the request and then from the token parts. A
					// client id already read on the key path above is kept.
					if ( String.IsNullOrEmpty(StringUtil.RTrim( AV10ApplicationCliId)) )
					{
						if ( StringUtil.StrCmp(AV22HttpRequest.Method, "GET") == 0 )
						{
							AV10ApplicationCliId = AV22HttpRequest.GetHeader("Client_id");
						}
						else
						{
							AV10ApplicationCliId = AV22HttpRequest.GetValue("client_id");
						}
					}
					if ( String.IsNullOrEmpty(StringUtil.RTrim( AV10ApplicationCliId)) )
					{
						// When no client id came with the request, the fourth element of the token
						// parts array, the client id, is used in its place; collections are 1-based.
						AV10ApplicationCliId = ((string)AV15GAMArraySpecialToken.Item(4));
					}
					if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
					{
						context.StatusMessage( "GAMTrace-&ApplicationClientId:"+StringUtil.Trim( AV10ApplicationCliId)+":");
					}
					// The application found here is the one whose id the session's application id
					// must match in VALIDTOKEN.
					new gamgetapplicationbyclientid(context ).execute(  AV11CacheRepository,  AV10ApplicationCliId, out  AV9Application, out  AV13Errors) ;
					if ( AV13Errors.Count == 0 )
					{
						if ( AV9Application.gxTpr_Ssorestenable )
						{
							if ( AV11CacheRepository.gxTpr_Enabletracing > 0 )
							{
								context.StatusMessage( "GAMTrace-SSORest Mode:"+AV9Application.gxTpr_Ssorestmode);
							}
							// Only the mode "server" selects VALIDTOKENSSOREST_ISSERVER; any other
							// mode, with SSO rest enabled, selects VALIDTOKENSSOREST_ISNOTSERVER.
							if ( StringUtil.StrCmp(AV9Application.gxTpr_Ssorestmode, "server") == 0 )
							{
								AV25isSSORest_Server = true;
							}
							if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
							{
								// Only the GUID: the repository's applications carry their encryption keys.
								context.StatusMessage( "GAMTrace-&CacheRepository:"+AV11CacheRepository.gxTpr_Guid);
							}
						}
						else
						{
							// An application with SSO rest disabled gets error 240, and its
							// message is filled with a text naming the client id.
							AV26MsgText = StringUtil.Format( "SSO rest (Client_Id:%1)", AV9Application.gxTpr_Clientid, "", "", "", "", "", "", "", "");
							AV12Error = new SdtErrorSDT(context);
							AV12Error.gxTpr_Code = 240;
							AV12Error.gxTpr_Message = StringUtil.Format( GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code), AV26MsgText, "", "", "", "", "", "", "", "");
							AV13Errors.Add(AV12Error, 0);
						}
					}
				}
				else
				{
					// Tokens that are not SSO rest still need the repository resolved and
					// connected.
					S121 ();
					if (returnInSub) return;
				}
			}
		}

		/// <summary>
		/// Picks the repository GUID in this order: the value from the request, then the default
		/// repository in the general settings, then, for a token that is not SSO rest, the
		/// repository read from the access token. An SSO rest token with neither of the first two
		/// leaves AV30RepositoryGUID as initialize set it. It then connects to that repository
		/// unless AV11CacheRepository already has a GUID.
		/// </summary>
		protected void S121( )
		{
			/* 'GETREPOSITORYGUID' Routine */
			returnInSub = false;
			if ( String.IsNullOrEmpty(StringUtil.RTrim( AV21GUIDRepServer)) )
			{
				if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV16GAMGeneralSettingSDT.gxTpr_Defaultrepository)) )
				{
					AV30RepositoryGUID = AV16GAMGeneralSettingSDT.gxTpr_Defaultrepository;
					if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
					{
						context.StatusMessage( "GAMTrace-GAM Repository default!");
					}
				}
				else if ( AV24isSSORest )
				{
					if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
					{
						context.StatusMessage( "GAMTrace-GAM Repository from connection.gam!");
					}
				}
				else
				{
					GXt_char2 = AV30RepositoryGUID;
					// GXt_char2 carries the out value across into AV30RepositoryGUID.
					new gamgetrepositoryguidgiventoken(context ).execute(  AV8AccessToken, out  GXt_char2) ;
					AV30RepositoryGUID = GXt_char2;
					if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
					{
						context.StatusMessage( "GAMTrace-GAM Repository from AccessToken!");
					}
				}
			}
			else
			{
				AV30RepositoryGUID = AV21GUIDRepServer;
				if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
				{
					context.StatusMessage( "GAMTrace-GAM Repository header set!");
				}
			}
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-&RepositoryGUID:"+AV30RepositoryGUID);
			}
			// Skipped when the key path in VALIDREQUESTTYPE has already connected, so that earlier
			// connection takes precedence over the GUID chosen above.
			if ( String.IsNullOrEmpty(StringUtil.RTrim( AV11CacheRepository.gxTpr_Guid)) )
			{
				new gamgetrepositoryandsetconnection(context ).execute(  false, ref  AV30RepositoryGUID, out  AV11CacheRepository, out  AV13Errors) ;
				// A failed connection is logged and sets returnInSub. Apart from VALIDOAUTHACCESS,
				// this is the only place that sets the flag to true, and it ends the whole run.
				if ( AV13Errors.Count > 0 )
				{
					new gamgenerategenerallog(context ).execute(  AV43Pgmname, " read connection.gam from GAMOauth20GetUserInfo.");
					returnInSub = true;
					if (true) return;
				}
			}
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-&CacheRepository.GUID:"+AV11CacheRepository.gxTpr_Guid+":");
			}
		}

		/// <summary>
		/// Chooses one of three validations. An SSO rest token goes to VALIDTOKENSSOREST_ISSERVER
		/// when the application is in server mode and to VALIDTOKENSSOREST_ISNOTSERVER otherwise;
		/// every other token goes to VALIDTOKEN_STANDAR. Whichever runs leaves the accepted session
		/// in AV34Session when AV13Errors ends empty.
		/// </summary>
		protected void S131( )
		{
			/* 'VALIDTOKEN' Routine */
			returnInSub = false;
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==ValidToken ++++++");
				context.StatusMessage( "GAMTrace-&isSSORest:"+StringUtil.BoolToStr( AV24isSSORest));
				context.StatusMessage( "GAMTrace-&isSSORest_Server:"+StringUtil.BoolToStr( AV25isSSORest_Server));
			}
			if ( AV24isSSORest )
			{
				if ( AV25isSSORest_Server )
				{
					/* Execute user subroutine: 'VALIDTOKENSSOREST_ISSERVER' */
					S141 ();
					if (returnInSub) return;
				}
				else
				{
					/* Execute user subroutine: 'VALIDTOKENSSOREST_ISNOTSERVER' */
					S151 ();
					if (returnInSub) return;
				}
			}
			else
			{
				/* Execute user subroutine: 'VALIDTOKEN_STANDAR' */
				S161 ();
				if (returnInSub) return;
			}
		}

		/// <summary>
		/// Looks up the session of the server token, the parent session, in the current repository.
		/// If it is non-anonymous, has a token and belongs to the application found in
		/// VALIDREQUESTTYPE, it becomes AV34Session and gets the user's roles. Otherwise a second
		/// lookup searches for that application's session by the parent token and the user's GUID.
		/// The result is accepted only if its SSO rest token equals the access token. Each failure
		/// leaves only error 122.
		/// </summary>
		protected void S141( )
		{
			/* 'VALIDTOKENSSOREST_ISSERVER' Routine */
			returnInSub = false;
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==ValidTokenSSORest_IsServer ++++++");
			}
			// This lookup does not load roles, because the parent-session branch loads them with
			// gamgetuserroles. A fresh validation record is built here, and again below, each with
			// its own flags.
			AV19GAMGetSessionFromDBValid_SDT = new SdtGAMGetSessionFromDBValid_SDT(context);
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Sessionstatus = true;
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Sessionexpired = true;
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Updatesession = true;
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Savewebsession = false;
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Uservalid = true;
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Loaduserroles = false;
			AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Sessionfromdbmode = 1;
			AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Token = AV33ServerToken;
			AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Parenttoken = "";
			AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Usecurrentrepository = true;
			AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Usethisrepositoryid = 0;
			AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Userguid = "";
			// The parent session comes back by ref in AV29ParentSession, and
			// AV18GAMGetSessionFromDBOutput_SDT is overwritten by each lookup.
			new gamgetsessionfromdbandcompletews(context ).execute(  AV11CacheRepository,  AV17GAMGetSessionFromDBForeach_SDT,  AV19GAMGetSessionFromDBValid_SDT, ref  AV38User, ref  AV29ParentSession, out  AV18GAMGetSessionFromDBOutput_SDT, out  AV13Errors) ;
			if ( ( AV13Errors.Count == 0 ) && ! AV29ParentSession.gxTpr_Isanonymous && ! String.IsNullOrEmpty(StringUtil.RTrim( AV29ParentSession.gxTpr_Token)) )
			{
				// Worked case: a parent session of application 5, with AV9Application.gxTpr_Id
				// also 5, is used as it is. With a parent of application 7 and a requested
				// application 5, the lookup below searches for a session of application 5 under
				// the parent token.
				if ( AV29ParentSession.gxTpr_Applicationid == AV9Application.gxTpr_Id )
				{
					AV34Session = AV29ParentSession;
					new gamgetuserroles(context ).execute(  AV11CacheRepository,  AV34Session.gxTpr_User, out  AV40Roles) ;
					new gamassignuserrolestosession(context ).execute(  AV11CacheRepository,  AV40Roles, ref  AV34Session) ;
					// Only whether there is a session goes to the trace, since its JSON carries its
					// tokens, and only when tracing is on in the repository or the general settings.
					if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
					{
						context.StatusMessage( "GAMTrace-Application Session:"+MaskedForTrace( AV34Session.gxTpr_Token));
					}
				}
				else
				{
					AV19GAMGetSessionFromDBValid_SDT = new SdtGAMGetSessionFromDBValid_SDT(context);
					AV19GAMGetSessionFromDBValid_SDT.gxTpr_Sessionstatus = true;
					AV19GAMGetSessionFromDBValid_SDT.gxTpr_Sessionexpired = true;
					AV19GAMGetSessionFromDBValid_SDT.gxTpr_Updatesession = true;
					AV19GAMGetSessionFromDBValid_SDT.gxTpr_Savewebsession = false;
					// This time the user is not checked and the lookup loads the roles itself,
					// with Usecurrentrepository false and no repository id given.
					AV19GAMGetSessionFromDBValid_SDT.gxTpr_Uservalid = false;
					AV19GAMGetSessionFromDBValid_SDT.gxTpr_Loaduserroles = true;
					AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Sessionfromdbmode = 2;
					AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Token = "";
					AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Parenttoken = AV29ParentSession.gxTpr_Token;
					AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Usecurrentrepository = false;
					AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Usethisrepositoryid = 0;
					AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Userguid = AV29ParentSession.gxTpr_User.gxTpr_Guid;
					AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Applicationid = AV9Application.gxTpr_Id;
					new gamgetsessionfromdbandcompletews(context ).execute(  AV11CacheRepository,  AV17GAMGetSessionFromDBForeach_SDT,  AV19GAMGetSessionFromDBValid_SDT, ref  AV38User, ref  AV34Session, out  AV18GAMGetSessionFromDBOutput_SDT, out  AV13Errors) ;
					// A session whose SSO rest token differs from AV8AccessToken in any character
					// is refused like a missing one: AV34Session is blanked and only error 122
					// remains.
					if ( ( AV13Errors.Count != 0 ) || AV34Session.gxTpr_Isanonymous || String.IsNullOrEmpty(StringUtil.RTrim( AV34Session.gxTpr_Token)) || ( StringUtil.StrCmp(AV8AccessToken, AV34Session.gxTpr_Ssoresttoken) != 0 ) )
					{
						AV34Session = new SdtSessionSDT(context);
						AV13Errors.Clear();
						AV12Error = new SdtErrorSDT(context);
						AV12Error.gxTpr_Code = 122;
						AV12Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code);
						AV13Errors.Add(AV12Error, 0);
					}
				}
			}
			else
			{
				AV29ParentSession = new SdtSessionSDT(context);
				AV13Errors.Clear();
				AV12Error = new SdtErrorSDT(context);
				AV12Error.gxTpr_Code = 122;
				AV12Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code);
				AV13Errors.Add(AV12Error, 0);
			}
		}

		/// <summary>
		/// Handles an SSO rest token of an application that is not in server mode. The token's
		/// client id is checked against its parts, and the client application's access token then
		/// yields the session. That session must be non-anonymous, have a token and status "A",
		/// belong to the application and pass VALIDPARENTTOKENSTATUS.
		/// </summary>
		protected void S151( )
		{
			/* 'VALIDTOKENSSOREST_ISNOTSERVER' Routine */
			returnInSub = false;
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==ValidTokenSSORest_IsNotServer ++++++");
			}
			new gamtokenssorestvalidappclientid(context ).execute(  AV11CacheRepository,  AV8AccessToken,  AV15GAMArraySpecialToken, out  AV13Errors) ;
			if ( AV13Errors.Count == 0 )
			{
				new gamssorestvalidclientapplicationaccesstoken(context ).execute(  AV11CacheRepository,  AV8AccessToken,  AV9Application, out  AV34Session, out  AV13Errors) ;
				if ( ( AV13Errors.Count == 0 ) && ! AV34Session.gxTpr_Isanonymous && ! String.IsNullOrEmpty(StringUtil.RTrim( AV34Session.gxTpr_Token)) && ( StringUtil.StrCmp(AV34Session.gxTpr_Status, "A") == 0 ) )
				{
					// An application without a GUID takes the session's application id. The
					// comparison below then passes, and VALIDAPPLICATIONANDSCOPE later loads the
					// application by that id.
					if ( String.IsNullOrEmpty(StringUtil.RTrim( AV9Application.gxTpr_Guid)) )
					{
						AV9Application.gxTpr_Id = AV34Session.gxTpr_Applicationid;
					}
					if ( AV9Application.gxTpr_Id == AV34Session.gxTpr_Applicationid )
					{
						/* Execute user subroutine: 'VALIDPARENTTOKENSTATUS' */
						S171 ();
						if (returnInSub) return;
					}
					else
					{
						// The error list is empty on this path, so error 122 ends up alone without
						// a Clear.
						AV34Session = new SdtSessionSDT(context);
						AV12Error = new SdtErrorSDT(context);
						AV12Error.gxTpr_Code = 122;
						AV12Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code);
						AV13Errors.Add(AV12Error, 0);
					}
				}
				else
				{
					AV34Session = new SdtSessionSDT(context);
					AV13Errors.Clear();
					AV12Error = new SdtErrorSDT(context);
					AV12Error.gxTpr_Code = 122;
					AV12Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code);
					AV13Errors.Add(AV12Error, 0);
				}
			}
		}

		/// <summary>
		/// Validates a token that is not SSO rest by looking up its session in the current
		/// repository, with every validation flag set, roles loaded and the web session saved. The
		/// session must be non-anonymous, carry a token, match the application when one is known
		/// and pass VALIDPARENTTOKENSTATUS. Each failure checked here leaves AV34Session empty and
		/// only error 122.
		/// </summary>
		protected void S161( )
		{
			/* 'VALIDTOKEN_STANDAR' Routine */
			returnInSub = false;
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==ValidToken_Standar ++++++");
			}
			// The validation record from initialize is used without being renewed. This path runs
			// only when VALIDTOKENSSOREST_ISSERVER has not, so no earlier flags are in it.
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Sessionstatus = true;
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Sessionexpired = true;
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Updatesession = true;
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Savewebsession = true;
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Uservalid = true;
			AV19GAMGetSessionFromDBValid_SDT.gxTpr_Loaduserroles = true;
			// A token that is not in the standard form is looked up as an external token, mode 3,
			// but only when the repository allows external tokens in mobile apps. Otherwise,
			// standard tokens included, it is looked up as a token, mode 1.
			if ( ! new isgamstandartoken(context).executeUdp(  AV8AccessToken) && AV11CacheRepository.gxTpr_Useexternaltokeninmobileapps )
			{
				AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Sessionfromdbmode = 3;
				AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Externaltoken = AV8AccessToken;
			}
			else
			{
				AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Sessionfromdbmode = 1;
				AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Token = AV8AccessToken;
			}
			AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Parenttoken = "";
			AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Usecurrentrepository = true;
			AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Usethisrepositoryid = 0;
			AV17GAMGetSessionFromDBForeach_SDT.gxTpr_Userguid = "";
			new gamgetsessionfromdbandcompletews(context ).execute(  AV11CacheRepository,  AV17GAMGetSessionFromDBForeach_SDT,  AV19GAMGetSessionFromDBValid_SDT, ref  AV38User, ref  AV34Session, out  AV18GAMGetSessionFromDBOutput_SDT, out  AV13Errors) ;
			if ( ( AV13Errors.Count == 0 ) && ! AV34Session.gxTpr_Isanonymous && ! String.IsNullOrEmpty(StringUtil.RTrim( AV34Session.gxTpr_Token)) )
			{
				// When the token came from the request, the application has not been looked up on
				// this path, so its empty GUID makes it take the session's id. Worked: a session
				// of application 12 sets AV9Application's id to 12, the match passes, and
				// VALIDAPPLICATIONANDSCOPE loads application 12.
				if ( String.IsNullOrEmpty(StringUtil.RTrim( AV9Application.gxTpr_Guid)) )
				{
					AV9Application.gxTpr_Id = AV34Session.gxTpr_Applicationid;
				}
				if ( AV9Application.gxTpr_Id == AV34Session.gxTpr_Applicationid )
				{
					/* Execute user subroutine: 'VALIDPARENTTOKENSTATUS' */
					S171 ();
					if (returnInSub) return;
				}
				else
				{
					AV34Session = new SdtSessionSDT(context);
					AV13Errors.Clear();
					AV12Error = new SdtErrorSDT(context);
					AV12Error.gxTpr_Code = 122;
					AV12Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code);
					AV13Errors.Add(AV12Error, 0);
				}
			}
			else
			{
				AV34Session = new SdtSessionSDT(context);
				AV13Errors.Clear();
				AV12Error = new SdtErrorSDT(context);
				AV12Error.gxTpr_Code = 122;
				AV12Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code);
				AV13Errors.Add(AV12Error, 0);
			}
		}

		/// <summary>
		/// A session that has a parent token is kept only while gamvalidalivetoken reports no
		/// errors for that parent token; a failure blanks the session and leaves only error 103. A
		/// session without a parent token passes unchanged.
		/// </summary>
		protected void S171( )
		{
			/* 'VALIDPARENTTOKENSTATUS' Routine */
			returnInSub = false;
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==ValidParentTokenStatus ++++++");
			}
			if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV34Session.gxTpr_Parenttoken)) )
			{
				if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
				{
					context.StatusMessage( "GAMTrace- ParentToken:"+MaskedForTrace( AV34Session.gxTpr_Parenttoken));
				}
				new gamvalidalivetoken(context ).execute(  AV11CacheRepository,  AV34Session.gxTpr_Parenttoken, out  AV13Errors) ;
				if ( AV13Errors.Count > 0 )
				{
					AV34Session = new SdtSessionSDT(context);
					AV13Errors.Clear();
					AV12Error = new SdtErrorSDT(context);
					AV12Error.gxTpr_Code = 103;
					AV12Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code);
					AV13Errors.Add(AV12Error, 0);
				}
			}
		}

		/// <summary>
		/// Makes sure the application is loaded and has no revocation date, and then narrows the
		/// session's scope to what the application allows for this OAuth type. No GUID after
		/// loading gives error 39, and a revocation date other than DateTime.MinValue gives error
		/// 111.
		/// </summary>
		protected void S181( )
		{
			/* 'VALIDAPPLICATIONANDSCOPE' Routine */
			returnInSub = false;
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==ValidApplicationAndScope ++++++");
			}
			if ( String.IsNullOrEmpty(StringUtil.RTrim( AV9Application.gxTpr_Guid)) )
			{
				GXt_SdtApplicationSDT3 = AV9Application;
				// The application goes in and comes back by ref through GXt_SdtApplicationSDT3. It
				// is looked up by id alone, with both text arguments empty.
				new gamgetcacheapplicationdata(context ).execute(  AV11CacheRepository,  AV9Application.gxTpr_Id, "", "", ref  GXt_SdtApplicationSDT3) ;
				AV9Application = GXt_SdtApplicationSDT3;
			}
			if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV9Application.gxTpr_Guid)) )
			{
				// DateTime.MinValue is the empty date, so only an application with no revocation
				// date set goes on to the scope checks.
				if ( AV9Application.gxTpr_Clientrevoked == DateTime.MinValue )
				{
					// The session's scope is expanded first, and the result in AV32ScopeOUT is
					// then validated by ref into AV14GAMApplicationValidScopes_SDT, which the user
					// info is built from. The validation's error list replaces AV13Errors.
					new gamexpandscopefullcontrol(context ).execute(  AV11CacheRepository,  AV9Application,  AV39GAMOauthType,  AV34Session.gxTpr_Scope, out  AV32ScopeOUT) ;
					new gamapplicationvalidscopes(context ).execute(  AV11CacheRepository,  AV9Application,  AV39GAMOauthType, ref  AV32ScopeOUT, out  AV14GAMApplicationValidScopes_SDT, out  AV13Errors) ;
				}
				else
				{
					AV12Error = new SdtErrorSDT(context);
					AV12Error.gxTpr_Code = 111;
					AV12Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code);
					AV13Errors.Add(AV12Error, 0);
				}
			}
			else
			{
				AV12Error = new SdtErrorSDT(context);
				AV12Error.gxTpr_Code = 39;
				AV12Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,AV12Error.gxTpr_Code);
				AV13Errors.Add(AV12Error, 0);
			}
		}

		/// <summary>
		/// Asks gamvalidrepositoryoauthprotocolenable whether the repository allows this protocol
		/// and merges its errors into AV13Errors. Errors left by VALIDREQUESTTYPE are still in the
		/// list, so when the merged list is not empty the first error is answered here with 401
		/// instead of 417.
		/// </summary>
		protected void S191( )
		{
			/* 'VALIDOAUTHACCESS' Routine */
			returnInSub = false;
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==ValidOauthAccess ++++++");
			}
			new gamvalidrepositoryoauthprotocolenable(context ).execute(  AV11CacheRepository,  3, out  AV28OAuthErrors) ;
			new gamconcaterrors(context ).execute( ref  AV13Errors,  AV28OAuthErrors) ;
			if ( AV13Errors.Count > 0 )
			{
				AV36StringResponse = ((SdtErrorSDT)AV13Errors.Item(1)).ToJSonString(false, true);
				AV35StatusCode = 401;
				AV23HttpResponse.Response.StatusCode = (int)(AV35StatusCode);
				/* Execute user subroutine: 'LASTSTEP' */
				S201 ();
				if (returnInSub) return;
				// LASTSTEP resets returnInSub to false, so the flag is set again here to make
				// executePrivate stop once the response has been written.
				returnInSub = true;
				if (true) return;
			}
		}

		/// <summary>
		/// Writes the body held in AV36StringResponse, with a JSON content type unless the request
		/// is an Ajax one; the caller must already have set any status code. When tracing is on,
		/// the trace receives the full response and the error list.
		/// </summary>
		protected void S201( )
		{
			/* 'LASTSTEP' Routine */
			returnInSub = false;
			if ( ! context.isAjaxRequest( ) )
			{
				AV23HttpResponse.AppendHeader("Content-Type", "application/json;charset=utf-8");
			}
			AV23HttpResponse.AddString(AV36StringResponse);
			if ( ( AV11CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV16GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-&Response:"+AV36StringResponse);
				context.StatusMessage( "GAMTrace-&Errors..:"+AV13Errors.ToJSonString(false));
				context.StatusMessage( "GAMTrace-==++-GAMOauth20GetUserInfo_internal ====== END ---");
			}
		}

		/// <summary>
		/// Worked: "" or "   " gives "" and "abc" gives "****", so traces show whether a secret was
		/// present but not its text or length.
		/// </summary>
		private static string MaskedForTrace( string secret )
		{
			return String.IsNullOrEmpty(StringUtil.RTrim( secret)) ? "" : "****";
		}

		/// <summary>
		/// Only an instance that created its own context closes the connections; ExitApp runs in
		/// both cases.
		/// </summary>
		public override void cleanup( )
		{
			CloseOpenCursors();
			if ( IsMain )
			{
				context.CloseConnections();
			}
			ExitApp();
		}

		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Creates every object field so that no step finds one missing, and sets AV43Pgmname, the
		/// source name passed to each gamgenerategenerallog call. Both execute and executeSubmit
		/// call it before executePrivate.
		/// </summary>
		public override void initialize( )
		{
			AV16GAMGeneralSettingSDT = new SdtGAMGeneralSettingSDT(context);
			AV8AccessToken = "";
			AV22HttpRequest = new GeneXus.Http.Server.GxHttpRequest( context);
			AV43Pgmname = "";
			AV12Error = new SdtErrorSDT(context);
			AV13Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			AV36StringResponse = "";
			AV23HttpResponse = new GeneXus.Http.Server.GxHttpResponse( context);
			AV11CacheRepository = new SdtCacheRepository(context);
			AV14GAMApplicationValidScopes_SDT = new SdtGAMApplicationValidScopes_SDT(context);
			AV34Session = new SdtSessionSDT(context);
			AV18GAMGetSessionFromDBOutput_SDT = new SdtGAMGetSessionFromDBOutput_SDT(context);
			AV27Oauth20UserInfoSDT = new SdtOauth20UserInfoSDT(context);
			AV9Application = new SdtApplicationSDT(context);
			AV21GUIDRepServer = "";
			AV10ApplicationCliId = "";
			AV20GAMRemoteParamKey = "";
			AV33ServerToken = "";
			AV37TokenSSORest = "";
			AV15GAMArraySpecialToken = new GeneXus.Utils.GxSimpleCollection<string>();
			AV26MsgText = "";
			AV30RepositoryGUID = "";
			GXt_char2 = "";
			AV19GAMGetSessionFromDBValid_SDT = new SdtGAMGetSessionFromDBValid_SDT(context);
			AV17GAMGetSessionFromDBForeach_SDT = new SdtGAMGetSessionFromDBForeach_SDT(context);
			AV38User = new SdtUserSDT(context);
			AV29ParentSession = new SdtSessionSDT(context);
			AV40Roles = new GXBaseCollection<SdtRoleSDT>( context, "RoleSDT", "");
			GXt_SdtApplicationSDT3 = new SdtApplicationSDT(context);
			AV32ScopeOUT = "";
			AV28OAuthErrors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			AV43Pgmname = "GAMOauth20GetUserInfo_internal";
			/* GeneXus formulas. */
			AV43Pgmname = "GAMOauth20GetUserInfo_internal";
			// Clears the context's error code so the run starts with none.
			context.Gx_err = 0;
		}

		/// <summary>
		/// Holds 401 or 417 when an error response is sent; it is assigned only on errors, so a
		/// successful response leaves the status alone.
		/// </summary>
		private short AV35StatusCode ;
		private string AV39GAMOauthType ;
		private string AV43Pgmname ;
		private string AV36StringResponse ;
		private string AV21GUIDRepServer ;
		private string AV10ApplicationCliId ;
		private string AV33ServerToken ;
		private string AV26MsgText ;
		private string AV30RepositoryGUID ;
		private string GXt_char2 ;
		/// <summary>
		/// Set to true only by GETREPOSITORYGUID after a failed connection and by VALIDOAUTHACCESS
		/// after its response. Each subroutine clears it on entry, and each caller returns as soon
		/// as it is true.
		/// </summary>
		private bool returnInSub ;
		private bool AV25isSSORest_Server ;
		private bool AV24isSSORest ;
		private bool GXt_boolean1 ;
		/// <summary>
		/// The token as read from the request, or as decrypted from the key value, then cleaned in
		/// place by cleanaccesstoken. The session lookups use it, and VALIDTOKENSSOREST_ISSERVER
		/// compares it with the session's SSO rest token.
		/// </summary>
		private string AV8AccessToken ;
		private string AV20GAMRemoteParamKey ;
		private string AV37TokenSSORest ;
		private string AV32ScopeOUT ;
		private GeneXus.Http.Server.GxHttpRequest AV22HttpRequest ;
		private GeneXus.Http.Server.GxHttpResponse AV23HttpResponse ;
		/// <summary>
		/// Parts of an SSO rest token from gamspecialtokenisssorest, also passed to
		/// gamtokenssorestvalidappclientid.
		/// </summary>
		private GeneXus.Utils.GxSimpleCollection<string> AV15GAMArraySpecialToken ;
		/// <summary>
		/// The shared error list. Many calls take it as an out parameter and so replace it, each
		/// step checks Count before going on, and an error response sends only its first item.
		/// </summary>
		private GXBaseCollection<SdtErrorSDT> AV13Errors ;
		private GXBaseCollection<SdtErrorSDT> AV28OAuthErrors ;
		private GXBaseCollection<SdtRoleSDT> AV40Roles ;
		private SdtGAMGeneralSettingSDT AV16GAMGeneralSettingSDT ;
		/// <summary>
		/// Looked up by client id in VALIDREQUESTTYPE, or by id in VALIDAPPLICATIONANDSCOPE. Its
		/// encryption key decrypts the key value and encrypts the response.
		/// </summary>
		private SdtApplicationSDT AV9Application ;
		private SdtApplicationSDT GXt_SdtApplicationSDT3 ;
		private SdtCacheRepository AV11CacheRepository ;
		private SdtErrorSDT AV12Error ;
		private SdtGAMApplicationValidScopes_SDT AV14GAMApplicationValidScopes_SDT ;
		private SdtGAMGetSessionFromDBForeach_SDT AV17GAMGetSessionFromDBForeach_SDT ;
		private SdtGAMGetSessionFromDBOutput_SDT AV18GAMGetSessionFromDBOutput_SDT ;
		private SdtGAMGetSessionFromDBValid_SDT AV19GAMGetSessionFromDBValid_SDT ;
		private SdtOauth20UserInfoSDT AV27Oauth20UserInfoSDT ;
		/// <summary>
		/// The session accepted by VALIDTOKEN. Its scope feeds VALIDAPPLICATIONANDSCOPE, and it is
		/// passed to the user info builder.
		/// </summary>
		private SdtSessionSDT AV34Session ;
		private SdtSessionSDT AV29ParentSession ;
		private SdtUserSDT AV38User ;
	}

}
