/*
 * Validates an access token that a client application presents under SSO REST and returns the
 * resulting session together with a list of errors. execute copies the three inputs into fields,
 * initialize resets every working field, and executePrivate runs the checks in order. It loads the
 * current web application and splits the token with the special-token check. S111 then looks for a
 * session already stored in the database. When there is none and the application runs in client
 * mode, S121 asks the SSO REST server for token and user info, and S131 (with S141 and S151) maps
 * that user and opens a local session. The subroutines share state only through the fields. Errors
 * pile up in AV16Errors, and most steps run only while that collection is empty.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;
using GeneXus.Http.Client;
using GeneXus.Data.NTier;
namespace GeneXus.Security.API
{
	/// <summary>
	/// Procedure object whose working values all live in fields, so the subroutines S111 to S151
	/// take no parameters and read and write the same state.
	/// </summary>
	public class gamssorestvalidclientapplicationaccesstoken : GXProcedure
	{
		/// <summary>
		/// Standalone entry: builds its own context and loads the data stores. IsMain makes cleanup
		/// close the connections this instance opened.
		/// </summary>
		public gamssorestvalidclientapplicationaccesstoken( )
		{
			DisconnectAtCleanup = true;
			context = new GxContext( ) ;
			DataStoreUtil.LoadDataStores( context);
			IsMain = true;
			context.SetDefaultTheme("Modern", false);
		}

		/// <summary>
		/// Entry used when another procedure calls this one with its own context.
		/// </summary>
		public gamssorestvalidclientapplicationaccesstoken( IGxContext context )
		{
			DisconnectAtCleanup = true;
			// A cloned context opens its own connections, so DisconnectAtCleanup has cleanup close
			// them even though IsMain is false.
			this.context = context.UtlClone();
			IsMain = false;
		}

		/// <summary>
		/// The session and error outputs are whatever AV38Session and AV16Errors hold once
		/// executePrivate has finished, including after an early return.
		/// </summary>
		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 string aP1_AccessToken ,
							 SdtApplicationSDT aP2_Application ,
							 out SdtSessionSDT aP3_Session ,
							 out GXBaseCollection<SdtErrorSDT> aP4_Errors )
		{
			this.AV13CacheRepository = aP0_CacheRepository;
			this.AV9AccessToken = aP1_AccessToken;
			this.AV10Application = aP2_Application;
			this.AV38Session = new SdtSessionSDT(context) ;
			this.AV16Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security") ;
			// initialize builds a new session and error collection again, replacing the ones made
			// just above. It leaves the three input fields as they are, which is why they can be
			// assigned before it runs.
			initialize();
			executePrivate();
			aP3_Session=this.AV38Session;
			aP4_Errors=this.AV16Errors;
		}

		/// <summary>
		/// Same work as execute, but the error collection comes back as the return value and the
		/// session through the out parameter.
		/// </summary>
		public GXBaseCollection<SdtErrorSDT> executeUdp( SdtCacheRepository aP0_CacheRepository ,
														 string aP1_AccessToken ,
														 SdtApplicationSDT aP2_Application ,
														 out SdtSessionSDT aP3_Session )
		{
			execute(aP0_CacheRepository, aP1_AccessToken, aP2_Application, out aP3_Session, out aP4_Errors);
			return AV16Errors ;
		}

		/// <summary>
		/// Runs the procedure asynchronously on a fresh instance through Submit. The inputs are
		/// copied onto that instance, and SetSubmitInitialConfig passes it this context's settings
		/// before its initialize runs.
		/// </summary>
		public void executeSubmit( SdtCacheRepository aP0_CacheRepository ,
								   string aP1_AccessToken ,
								   SdtApplicationSDT aP2_Application ,
								   out SdtSessionSDT aP3_Session ,
								   out GXBaseCollection<SdtErrorSDT> aP4_Errors )
		{
			gamssorestvalidclientapplicationaccesstoken objgamssorestvalidclientapplicationaccesstoken;
			objgamssorestvalidclientapplicationaccesstoken = new gamssorestvalidclientapplicationaccesstoken();
			objgamssorestvalidclientapplicationaccesstoken.AV13CacheRepository = aP0_CacheRepository;
			objgamssorestvalidclientapplicationaccesstoken.AV9AccessToken = aP1_AccessToken;
			objgamssorestvalidclientapplicationaccesstoken.AV10Application = aP2_Application;
			objgamssorestvalidclientapplicationaccesstoken.AV38Session = new SdtSessionSDT(context) ;
			objgamssorestvalidclientapplicationaccesstoken.AV16Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security") ;
			objgamssorestvalidclientapplicationaccesstoken.context.SetSubmitInitialConfig(context);
			objgamssorestvalidclientapplicationaccesstoken.initialize();
			Submit( executePrivateCatch,objgamssorestvalidclientapplicationaccesstoken);
			aP3_Session=this.AV38Session;
			aP4_Errors=this.AV16Errors;
		}

		/// <summary>
		/// Thread entry for Submit. Any exception is written to the event log and then rethrown so
		/// the failure is not swallowed.
		/// </summary>
		void executePrivateCatch( object stateInfo )
		{
			try
			{
				((gamssorestvalidclientapplicationaccesstoken)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("GeneXus 18 U2 - Trunk", e);
				throw ;
			}
		}

		/// <summary>
		/// Each branch below either fills AV38Session or adds an error to AV16Errors. cleanup runs
		/// at the end and before every early return.
		/// </summary>
		void executePrivate( )
		{
			// Loads the web application this program runs as; its client id and SSO REST flag are
			// checked later. Any error here ends the call at once, and only a general log entry is
			// written.
			new gamgetwebapplication(context ).execute(  AV13CacheRepository, out  AV14CurrentApplication, out  AV16Errors) ;
			if ( AV16Errors.Count > 0 )
			{
				new gamgenerategenerallog(context ).execute(  AV66Pgmname, "trying to identify the web application GUID (application.gam).") ;
				cleanup();
				if (true) return;
			}
			if ( AV13CacheRepository.gxTpr_Enabletracing > 0 )
			{
				context.StatusMessage( "GAMTrace-==+++GAMSSORestValidClientApplicationAccessToken ====== START ---");
				context.StatusMessage( "GAMTrace-Parm1:" + AV13CacheRepository.ToJSonString(false, true));
				// The token is never traced: only a mask is written, and only when a token is
				// present.
				context.StatusMessage( "GAMTrace-Parm2:" + (String.IsNullOrEmpty(AV9AccessToken) ? "" : "********"));
				context.StatusMessage( "GAMTrace-Parm3:" + AV10Application.ToJSonString(false, true));
				context.StatusMessage( "GAMTrace-&CurrentApplication:" + AV14CurrentApplication.ToJSonString(false, true));
			}
			// Captured once and reused later for the token expiry and the user's password-change
			// date, so both are relative to the start of the call.
			AV35Now = DateTimeUtil.Now( context);
			// The untouched token is kept apart because the special-token check returns it split
			// into a server part and an SSO REST part. Session lookup and the Authorization header
			// need it whole.
			AV50TokenSSORestFull = AV9AccessToken;
			// The application passed in must have SSO REST enabled; otherwise error 240 is added
			// with that application's client id.
			if ( AV10Application.gxTpr_Ssorestenable )
			{
				// Decides whether the token has the SSO REST form and returns its server-token and
				// SSO-rest parts. A token that doesn't have that form gets error 114.
				new gamspecialtokenisssorest(context ).execute(  AV50TokenSSORestFull, out  AV57ServerToken, out  AV43TokenSSORest, out  AV58GAMArraySpecialToken, out  AV55isSSORest) ;
				if ( ( AV13CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV21GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
				{
					context.StatusMessage( "GAMTrace-&isSSORest:" + StringUtil.BoolToStr( AV55isSSORest));
					context.StatusMessage( "GAMTrace-&ServerToken:" + AV57ServerToken + ":");
					context.StatusMessage( "GAMTrace-&TokenSSORest:" + AV43TokenSSORest + ":");
				}
				if ( AV55isSSORest )
				{
					// The current web application must also allow SSO REST. If it doesn't, error
					// 240 is raised with its own client id rather than the caller's.
					if ( AV14CurrentApplication.gxTpr_Ssorestenable )
					{
						// "server" and "client" are compared exactly. Any other mode leaves the
						// flag unchanged, which is false on a new instance, so the code then
						// behaves as in client mode.
						if ( ( StringUtil.StrCmp(AV10Application.gxTpr_Ssorestmode, "server") == 0 ) )
						{
							AV53isAppServerMode = true;
						}
						else if ( ( StringUtil.StrCmp(AV10Application.gxTpr_Ssorestmode, "client") == 0 ) )
						{
							AV53isAppServerMode = false;
						}
						if ( AV16Errors.Count == 0 )
						{
							// First tries to reuse a stored session. Only when none is found, and
							// the mode is client, is the remote SSO REST server called.
							S111 ();
							if ( returnInSub )
							{
								cleanup();
								if (true) return;
							}
							if ( ! AV29isAppHaveToken && ! AV53isAppServerMode )
							{
								S121 ();
								if ( returnInSub )
								{
									cleanup();
									if (true) return;
								}
							}
						}
					}
					else
					{
						AV34MsgText = StringUtil.Format( "SSO Rest (client_Id:%1)", AV14CurrentApplication.gxTpr_Clientid, "", "", "", "", "", "", "", "");
						this.AV15Error = new SdtErrorSDT(context) ;
						AV15Error.gxTpr_Code = 240;
						AV15Error.gxTpr_Message = StringUtil.Format( GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,(long)(AV15Error.gxTpr_Code)), AV34MsgText, "", "", "", "", "", "", "", "");
						AV16Errors.Add(AV15Error, 0);
					}
				}
				else
				{
					AV15Error = new SdtErrorSDT(context);
					AV15Error.gxTpr_Code = 114;
					AV15Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,(long)(AV15Error.gxTpr_Code));
					AV16Errors.Add(AV15Error, 0);
				}
			}
			else
			{
				AV34MsgText = StringUtil.Format( "SSO rest (client_Id:%1)", AV10Application.gxTpr_Clientid, "", "", "", "", "", "", "", "");
				this.AV15Error = new SdtErrorSDT(context) ;
				AV15Error.gxTpr_Code = 240;
				AV15Error.gxTpr_Message = StringUtil.Format( GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,(long)(AV15Error.gxTpr_Code)), AV34MsgText, "", "", "", "", "", "", "", "");
				AV16Errors.Add(AV15Error, 0);
			}
			// Trace of the final session and errors, written whatever branch was taken above.
			if ( AV13CacheRepository.gxTpr_Enabletracing > 0 )
			{
				context.StatusMessage( "GAMTrace-&Session:" + AV38Session.ToJSonString(false, true));
				context.StatusMessage( "GAMTrace-&Errors.:" + AV16Errors.ToJSonString(false));
				context.StatusMessage( "GAMTrace-==++-GAMSSORestValidClientApplicationAccessToken ====== END !!!");
			}
			cleanup();
		}

		/// <summary>
		/// Sets AV29isAppHaveToken when a valid stored session exists. On success AV38Session holds
		/// it; on failure the session is reset, and an error is added only in server mode.
		/// </summary>
		protected void S111( )
		{
			/* 'VALIDEXISTAPPTOKENDBLOCAL' Routine */
			returnInSub = false;
			if ( ( AV13CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV21GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==ValidExistAppTokenDBLocal ++++++");
				context.StatusMessage( "GAMTrace-&isAppServerMode:" + StringUtil.BoolToStr( AV53isAppServerMode));
				context.StatusMessage( "GAMTrace-&ServerToken:" + AV57ServerToken);
				context.StatusMessage( "GAMTrace-&TokenSSORest:" + AV43TokenSSORest);
			}
			AV29isAppHaveToken = false;
			// Requests every check and side effect from the session loader: status, expiry,
			// session update, saving to the web session, user validity and loading of roles.
			AV24GAMGetSessionFromDBValid_SDT.gxTpr_Sessionstatus = true;
			AV24GAMGetSessionFromDBValid_SDT.gxTpr_Sessionexpired = true;
			AV24GAMGetSessionFromDBValid_SDT.gxTpr_Updatesession = true;
			AV24GAMGetSessionFromDBValid_SDT.gxTpr_Savewebsession = true;
			AV24GAMGetSessionFromDBValid_SDT.gxTpr_Uservalid = true;
			AV24GAMGetSessionFromDBValid_SDT.gxTpr_Loaduserroles = true;
			// Server mode searches by the server part of the token with lookup mode 1. Client mode
			// searches by the whole external token with mode 3.
			if ( AV53isAppServerMode )
			{
				AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Sessionfromdbmode = 1;
				AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Token = AV57ServerToken;
			}
			else
			{
				AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Sessionfromdbmode = 3;
				AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Externaltoken = AV50TokenSSORestFull;
			}
			// The search stays in the current repository and is limited to the id of the
			// application passed in, with no user filter.
			AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Usecurrentrepository = true;
			AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Usethisrepositoryid = 0;
			AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Userguid = "";
			AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Applicationid = AV10Application.gxTpr_Id;
			new gamgetsessionfromdbandcompletews(context ).execute(  AV13CacheRepository,  AV22GAMGetSessionFromDBForeach_SDT,  AV24GAMGetSessionFromDBValid_SDT, ref  AV44User, ref  AV38Session, out  AV23GAMGetSessionFromDBOutput_SDT, out  AV16Errors) ;
			// A session counts only when the loader reported no error, the session is not
			// anonymous and its token is not blank.
			if ( ( AV16Errors.Count == 0 ) && ! AV38Session.gxTpr_Isanonymous && ! String.IsNullOrEmpty(StringUtil.RTrim( AV38Session.gxTpr_Token)) )
			{
				AV29isAppHaveToken = true;
				if (true) return;
			}
			else
			{
				// A failed first lookup is not an error yet: the partly filled session is
				// discarded and the errors cleared so the next step starts clean.
				AV38Session = new SdtSessionSDT(context);
				AV16Errors.Clear();
			}
			// Server mode gets a second try, mode 2, treating the server token as a parent token.
			// Token and external token are cleared so values from the first lookup are not sent
			// again.
			if ( AV53isAppServerMode )
			{
				if ( ( AV13CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV21GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
				{
					context.StatusMessage( "GAMTrace-ValidToken by ParentToken:" + AV57ServerToken);
				}
				AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Sessionfromdbmode = 2;
				AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Token = "";
				AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Externaltoken = "";
				AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Parenttoken = AV57ServerToken;
				AV22GAMGetSessionFromDBForeach_SDT.gxTpr_Applicationid = AV10Application.gxTpr_Id;
				new gamgetsessionfromdbandcompletews(context ).execute(  AV13CacheRepository,  AV22GAMGetSessionFromDBForeach_SDT,  AV24GAMGetSessionFromDBValid_SDT, ref  AV44User, ref  AV38Session, out  AV23GAMGetSessionFromDBOutput_SDT, out  AV16Errors) ;
				if ( ( AV16Errors.Count == 0 ) && ! AV38Session.gxTpr_Isanonymous && ! String.IsNullOrEmpty(StringUtil.RTrim( AV38Session.gxTpr_Token)) )
				{
					AV29isAppHaveToken = true;
				}
				else
				{
					AV38Session = new SdtSessionSDT(context);
					// If the second lookup failed without reporting anything, error 112 is added
					// so the caller still gets a reason.
					if ( AV16Errors.Count == 0 )
					{
						AV15Error = new SdtErrorSDT(context);
						AV15Error.gxTpr_Code = 112;
						AV15Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,(long)(AV15Error.gxTpr_Code));
						AV16Errors.Add(AV15Error, 0);
					}
				}
			}
		}

		/// <summary>
		/// Asks the SSO REST server to confirm the token and return the user's data. On success it
		/// hands over to S131; on failure it adds an error to AV16Errors.
		/// </summary>
		protected void S121( )
		{
			/* 'VALIDTOKENSERVERSSOREST' Routine */
			returnInSub = false;
			if ( ( AV13CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV21GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==ValidTokenServerSSORest ++++++");
			}
			// The endpoint is the application's configured server URL, trimmed, followed by the
			// fixed request-token-and-user-info path.
			AV41StrCall = StringUtil.Trim( AV10Application.gxTpr_Ssorestserverurl) + "/oauth/gam/v2.0/requesttokenanduserinfo";
			AV28httpClient.AddHeader("Content-Type", "application/x-www-form-urlencoded");
			if ( AV13CacheRepository.gxTpr_Enabletracing > 0 )
			{
				context.StatusMessage( "GAMTrace-SSORest AddHeader: Authorization:" + (String.IsNullOrEmpty(AV50TokenSSORestFull) ? "" : "********"));
			}
			// The full token goes to the server unchanged as the Authorization header, and the
			// current application identifies itself through Client_id.
			AV28httpClient.AddHeader("Authorization", AV50TokenSSORestFull);
			if ( AV13CacheRepository.gxTpr_Enabletracing > 0 )
			{
				context.StatusMessage( "GAMTrace-SSORest AddHeader: Client_id: " + AV14CurrentApplication.gxTpr_Clientid);
			}
			AV28httpClient.AddHeader("Client_id", AV14CurrentApplication.gxTpr_Clientid);
			AV28httpClient.Execute("GET", AV41StrCall);
			AV37ResultHttpC = AV28httpClient.ToString();
			if ( AV13CacheRepository.gxTpr_Enabletracing > 0 )
			{
				context.StatusMessage( "GAMTrace-GAMSSORestValidClientApplicationAccessToken URL:" + StringUtil.Trim( AV41StrCall));
				context.StatusMessage( "GAMTrace-GAMSSORestValidClientApplicationAccessToken Response:" + StringUtil.Trim( AV37ResultHttpC));
			}
			// Only status 200 is treated as success; every other status, including other 2xx
			// codes, takes the error branch.
			if ( AV28httpClient.StatusCode == 200 )
			{
				// The server must return a non-blank access token equal to the exact token that
				// was passed in; otherwise error 123 is added.
				AV36RequestTokenAndUserInfoSDT.FromJSonString(AV37ResultHttpC, null);
				if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV36RequestTokenAndUserInfoSDT.gxTpr_Token.gxTpr_Access_token)) && ( StringUtil.StrCmp(AV9AccessToken, AV36RequestTokenAndUserInfoSDT.gxTpr_Token.gxTpr_Access_token) == 0 ) )
				{
					S131 ();
					if ( returnInSub )
					{
						returnInSub = true;
						if (true) return;
					}
				}
				else
				{
					AV15Error = new SdtErrorSDT(context);
					AV15Error.gxTpr_Code = 123;
					AV15Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,(long)(AV15Error.gxTpr_Code));
					AV16Errors.Add(AV15Error, 0);
				}
			}
			else
			{
				// Logs the HTTP status, the client error code and the description before the
				// response body is examined.
				new gamgenerategenerallog(context ).execute(  AV66Pgmname, "SSO Rest Error 1 - StatusCode:" + StringUtil.Str( (decimal)(NumberUtil.Trunc( AV28httpClient.StatusCode, 0)), 10, 0) + " - Error:" + StringUtil.Str( AV28httpClient.ErrCode, 10, 2) + "-" + StringUtil.Trim( AV28httpClient.ErrDescription)) ;
				// The body is tried as an error object first, so the server's own code and message
				// reach the caller. If parsing leaves the code at zero, error 270 is built from
				// the status code and the client's error description instead.
				AV15Error.FromJSonString(AV37ResultHttpC, null);
				if ( AV15Error.gxTpr_Code != 0 )
				{
					AV16Errors.Add(AV15Error, 0);
				}
				else
				{
					AV15Error = new SdtErrorSDT(context);
					AV15Error.gxTpr_Code = 270;
					AV15Error.gxTpr_Message = StringUtil.Format( GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,(long)(AV15Error.gxTpr_Code)), StringUtil.Str( (decimal)(NumberUtil.Trunc( AV28httpClient.StatusCode, 0)), 10, 0), StringUtil.Trim( AV28httpClient.ErrDescription), "", "", "", "", "", "", "");
					AV16Errors.Add(AV15Error, 0);
				}
			}
		}

		/// <summary>
		/// Turns the user info returned by the server into a local user and opens a local session.
		/// Each stage runs only when AV16Errors is still empty after the stage before it.
		/// </summary>
		protected void S131( )
		{
			/* 'GENERATELOCALTOKEN' Routine */
			returnInSub = false;
			if ( ( AV13CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV21GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
			{
				context.StatusMessage( "GAMTrace-==GenerateLocalToken ++++++");
			}
			// A blank user GUID gives error 7. A GUID that differs from the token's user_guid
			// after trimming gives error 98, so the user info must belong to the token's owner.
			if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV36RequestTokenAndUserInfoSDT.gxTpr_User.gxTpr_Guid)) )
			{
				if ( ( StringUtil.StrCmp(StringUtil.Trim( AV36RequestTokenAndUserInfoSDT.gxTpr_User.gxTpr_Guid), StringUtil.Trim( AV36RequestTokenAndUserInfoSDT.gxTpr_Token.gxTpr_User_guid)) == 0 ) )
				{
					// Maps the OAuth user info onto AV44User and fills the external-authentication
					// output that S151 passes on to the create-or-update step.
					new gamconvertoauthuserinfotouser(context ).execute(  AV13CacheRepository,  AV36RequestTokenAndUserInfoSDT.gxTpr_User, ref  AV20GAMExternalAuthenticationOutput, out  AV44User, out  AV16Errors) ;
					if ( AV16Errors.Count == 0 )
					{
						S141 ();
						if ( returnInSub )
						{
							returnInSub = true;
							if (true) return;
						}
						if ( AV16Errors.Count == 0 )
						{
							// Looks the user up through the validated authentication type, with
							// impersonation if S141 set it. This provides the GUID, existence and
							// deleted flags that S151 needs.
							new gamsearchuserbygamremote(context ).execute(  AV13CacheRepository, ref  AV44User,  AV11AuthenticationType.gxTpr_Type,  AV11AuthenticationType.gxTpr_Name,  AV30isImpersonate, ref  AV12AuthenticationTypeName, out  AV47UserGUID, out  AV46UserExist, out  AV62UserIsDlt, out  AV16Errors) ;
							if ( AV16Errors.Count == 0 )
							{
								S151 ();
								if ( returnInSub )
								{
									returnInSub = true;
									if (true) return;
								}
								// AV32isUserOK is set by S151. When it is false, S151 has already
								// added an error, so no session is opened.
								if ( AV32isUserOK )
								{
									AV40SessionType = 3;
									// A user whose required data is incomplete gets a session in
									// DATACOMPLETE mode instead of LOGIN.
									if ( ! AV45UserDataReqComplete )
									{
										AV39SessionPar.gxTpr_Mode = "DATACOMPLETE";
									}
									else
									{
										AV39SessionPar.gxTpr_Mode = "LOGIN";
									}
									AV25GAMSessionJSON_SDT.gxTpr_Initialproperties = AV36RequestTokenAndUserInfoSDT.gxTpr_User.gxTpr_Initial_properties;
									// An expires_in of 0 means the server gave no lifetime, so the
									// external expiry stays DateTime.MinValue. Otherwise
									// expires_in is added to the Now taken at the start of the
									// call.
									if ( AV36RequestTokenAndUserInfoSDT.gxTpr_Token.gxTpr_Expires_in == 0 )
									{
										AV18ExpiresDateTime = (DateTime)(DateTime.MinValue);
									}
									else
									{
										AV18ExpiresDateTime = DateTimeUtil.TAdd( AV35Now, AV36RequestTokenAndUserInfoSDT.gxTpr_Token.gxTpr_Expires_in);
									}
									AV25GAMSessionJSON_SDT.gxTpr_Initialproperties = AV36RequestTokenAndUserInfoSDT.gxTpr_User.gxTpr_Initial_properties;
									AV39SessionPar.gxTpr_Type = AV40SessionType;
									AV39SessionPar.gxTpr_User = AV44User;
									AV39SessionPar.gxTpr_Applicationid = AV10Application.gxTpr_Id;
									// The session parameters carry the external token, scope,
									// expiry and shared application data from the server, so the
									// local session keeps a link to the remote token.
									AV39SessionPar.gxTpr_Loginoauthonestep = true;
									AV39SessionPar.gxTpr_Authenticationtype = AV11AuthenticationType.gxTpr_Type;
									AV39SessionPar.gxTpr_Authenticationtypename = AV12AuthenticationTypeName;
									AV39SessionPar.gxTpr_Sessionjson = AV25GAMSessionJSON_SDT;
									AV39SessionPar.gxTpr_Shareddata = AV36RequestTokenAndUserInfoSDT.gxTpr_User.gxTpr_Application_data;
									AV39SessionPar.gxTpr_Scope = AV36RequestTokenAndUserInfoSDT.gxTpr_Token.gxTpr_Scope;
									AV39SessionPar.gxTpr_Externaltoken = AV36RequestTokenAndUserInfoSDT.gxTpr_Token.gxTpr_Access_token;
									AV39SessionPar.gxTpr_Externalexpires = AV18ExpiresDateTime;
									if ( ( AV13CacheRepository.gxTpr_Enabletracing > 0 ) || ( AV21GAMGeneralSettingSDT.gxTpr_Enabletracing > 0 ) )
									{
										context.StatusMessage( "GAMTrace-GenerateLocalToken &SessionPar:" + AV39SessionPar.ToJSonString(false, true));
									}
									// Session errors are collected separately. Authentication
									// events run only when the session was created; otherwise
									// those errors are merged into AV16Errors.
									new gamsessionapi(context ).execute(  AV13CacheRepository,  AV39SessionPar, ref  AV38Session, out  AV17ErrorsSes) ;
									if ( AV17ErrorsSes.Count == 0 )
									{
										new gamauthenticationuserexecuteevents(context ).execute(  AV13CacheRepository,  AV44User,  AV19GAMAuthenticationUserExecuteEventsSDT) ;
									}
									else
									{
										new gamconcaterrors(context ).execute( ref  AV16Errors,  AV17ErrorsSes) ;
									}
									if ( AV13CacheRepository.gxTpr_Enabletracing > 0 )
									{
										// Reads back the "GAMSession" entry of the web session
										// only for the trace.
										AV8String = AV49WebSession.Get("GAMSession");
										context.StatusMessage( "GAMTrace-GAMSSORestValidClientApplicationAccessToken &WebSession:" + AV8String);
										context.StatusMessage( "GAMTrace-GAMSSORestValidClientApplicationAccessToken &Session:" + AV38Session.ToJSonString(false, true));
										context.StatusMessage( "GAMTrace-GAMSSORestValidClientApplicationAccessToken &Errors:" + AV16Errors.ToJSonString(false));
									}
								}
							}
						}
					}
				}
				else
				{
					AV15Error = new SdtErrorSDT(context);
					AV15Error.gxTpr_Code = 98;
					AV15Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,(long)(AV15Error.gxTpr_Code));
					AV16Errors.Add(AV15Error, 0);
				}
			}
			else
			{
				AV15Error = new SdtErrorSDT(context);
				AV15Error.gxTpr_Code = 7;
				AV15Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,(long)(AV15Error.gxTpr_Code));
				AV16Errors.Add(AV15Error, 0);
			}
		}

		/// <summary>
		/// Sets fixed defaults on the mapped user, then creates or updates it. Password fields are
		/// set so the user never has to change a password, and the last change date is the call's
		/// Now.
		/// </summary>
		protected void S151( )
		{
			/* 'LOADUSER' Routine */
			returnInSub = false;
			AV44User.gxTpr_Namespace = StringUtil.Trim( AV13CacheRepository.gxTpr_Namespace);
			AV44User.gxTpr_Authenticationtypename = StringUtil.Trim( AV12AuthenticationTypeName);
			AV44User.gxTpr_Isdeleted = false;
			AV44User.gxTpr_Isactive = true;
			AV44User.gxTpr_Isautoregistereduser = false;
			AV44User.gxTpr_Dontreceiveinformation = false;
			AV44User.gxTpr_Cannotchangepassword = false;
			AV44User.gxTpr_Mustchangepassword = false;
			AV44User.gxTpr_Passwordneverexpires = true;
			AV44User.gxTpr_Datelastchangepassword = AV35Now;
			// Returns AV32isUserOK and AV45UserDataReqComplete, which S131 uses to decide whether
			// to open a session and in which mode.
			new gamupdateorcreateuseringam(context ).execute(  AV13CacheRepository,  true,  AV48UserName,  AV46UserExist,  AV62UserIsDlt,  AV11AuthenticationType,  false,  AV12AuthenticationTypeName,  AV20GAMExternalAuthenticationOutput, ref  AV54ValidRequiredDataPar, ref  AV47UserGUID, ref  AV44User, out  AV32isUserOK, out  AV45UserDataReqComplete, out  AV19GAMAuthenticationUserExecuteEventsSDT, out  AV16Errors) ;
			// A user rejected without any reported error gets error 5, so a failure never leaves
			// AV16Errors empty.
			if ( ( ! AV32isUserOK ) && ( AV16Errors.Count == 0 ) )
			{
				AV15Error = new SdtErrorSDT(context);
				AV15Error.gxTpr_Code = 5;
				AV15Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,(long)(AV15Error.gxTpr_Code));
				AV16Errors.Add(AV15Error, 0);
			}
		}

		/// <summary>
		/// Checks that the authentication type named for SSO REST users is valid in the repository
		/// and sets the type name used to search for and create the user.
		/// </summary>
		protected void S141( )
		{
			/* 'VALIDREPOSITORYAUTHENTICATIONTYPE' Routine */
			returnInSub = false;
			// Goes through a temporary because the call takes the name by ref. The possibly
			// changed name is then written back onto the application.
			GXt_char2 = AV10Application.gxTpr_Ssorestuserauthenticationtypename;
			new gamvalidrepositoryauthenticationtype(context ).execute(  AV13CacheRepository,  false, out  AV63MasterAuthRepositoryGUID, ref  GXt_char2, out  AV11AuthenticationType, out  AV33isValidAuthType) ;
			AV10Application.gxTpr_Ssorestuserauthenticationtypename = GXt_char2;
			if ( AV33isValidAuthType )
			{
				// An authentication type with an impersonate value searches users under that name
				// and sets the impersonation flag. Otherwise its own name is used. An invalid type
				// gives error 24.
				if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV11AuthenticationType.gxTpr_Impersonate)) )
				{
					AV30isImpersonate = true;
					AV12AuthenticationTypeName = AV11AuthenticationType.gxTpr_Impersonate;
				}
				else
				{
					AV12AuthenticationTypeName = AV11AuthenticationType.gxTpr_Name;
				}
			}
			else
			{
				AV15Error = new SdtErrorSDT(context);
				AV15Error.gxTpr_Code = 24;
				AV15Error.gxTpr_Message = GeneXus.Programs.genexussecuritycommon.gxdomaingamerrormessages.getDescription(context,(long)(AV15Error.gxTpr_Code));
				AV16Errors.Add(AV15Error, 0);
			}
		}

		/// <summary>
		/// Both constructors set DisconnectAtCleanup, so connections are closed even when IsMain is
		/// false.
		/// </summary>
		public override void cleanup( )
		{
			CloseOpenCursors();
			if ( IsMain || DisconnectAtCleanup )
			{
				context.CloseConnections();
			}
			ExitApp();
		}

		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Runs before executePrivate on every call and puts every working field back in its
		/// starting state.
		/// </summary>
		public override void initialize( )
		{
			AV38Session = new SdtSessionSDT(context);
			AV16Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			AV14CurrentApplication = new SdtApplicationSDT(context);
			AV66Pgmname = "";
			AV35Now = (DateTime)(DateTime.MinValue);
			AV50TokenSSORestFull = "";
			AV57ServerToken = "";
			AV43TokenSSORest = "";
			AV58GAMArraySpecialToken = new GxSimpleCollection<string>();
			AV21GAMGeneralSettingSDT = new SdtGAMGeneralSettingSDT(context);
			AV34MsgText = "";
			AV15Error = new SdtErrorSDT(context);
			AV24GAMGetSessionFromDBValid_SDT = new SdtGAMGetSessionFromDBValid_SDT(context);
			AV22GAMGetSessionFromDBForeach_SDT = new SdtGAMGetSessionFromDBForeach_SDT(context);
			AV44User = new SdtUserSDT(context);
			AV23GAMGetSessionFromDBOutput_SDT = new SdtGAMGetSessionFromDBOutput_SDT(context);
			AV41StrCall = "";
			AV28httpClient = new GxHttpClient( context);
			AV37ResultHttpC = "";
			AV36RequestTokenAndUserInfoSDT = new SdtRequestTokenAndUserInfoSDT(context);
			AV20GAMExternalAuthenticationOutput = new SdtGAMExternalAuthenticationOutputSDT(context);
			AV11AuthenticationType = new SdtCacheRepository_Authentication(context);
			AV12AuthenticationTypeName = "";
			AV47UserGUID = "";
			// Starts as true, so the session mode is LOGIN unless the create-or-update step
			// reports incomplete data.
			AV45UserDataReqComplete = true;
			AV39SessionPar = new SdtAPISessionParSDT(context);
			AV25GAMSessionJSON_SDT = new SdtGAMSessionJSON_SDT(context);
			AV18ExpiresDateTime = (DateTime)(DateTime.MinValue);
			AV17ErrorsSes = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			AV19GAMAuthenticationUserExecuteEventsSDT = new SdtGAMAuthenticationUserExecuteEventsSDT(context);
			AV8String = "";
			// The web session is taken from the context once and is used only in tracing.
			AV49WebSession = context.GetSession();
			AV48UserName = "";
			AV54ValidRequiredDataPar = new SdtValidRequiredDataParSDT(context);
			AV63MasterAuthRepositoryGUID = "";
			GXt_char2 = "";
			// Program name written into the general log entries.
			AV66Pgmname = "GAMSSORestValidClientApplicationAccessToken";
			/* GeneXus formulas. */
			AV66Pgmname = "GAMSSORestValidClientApplicationAccessToken";
			context.Gx_err = 0;
		}

		/// <summary>
		/// Session type sent to the session API; only the value 3 is ever assigned.
		/// </summary>
		private short AV40SessionType ;
		private string AV9AccessToken ;
		private string AV66Pgmname ;
		private string AV57ServerToken ;
		private string AV34MsgText ;
		private string AV41StrCall ;
		private string AV37ResultHttpC ;
		private string AV12AuthenticationTypeName ;
		private string AV47UserGUID ;
		private string AV8String ;
		private string AV63MasterAuthRepositoryGUID ;
		private string GXt_char2 ;
		private DateTime AV35Now ;
		private DateTime AV18ExpiresDateTime ;
		private bool AV55isSSORest ;
		private bool GXt_boolean1 ;
		private bool AV53isAppServerMode ;
		/// <summary>
		/// Set to false on entry by each subroutine; callers check it after each call and stop with
		/// cleanup when it is true.
		/// </summary>
		private bool returnInSub ;
		private bool AV29isAppHaveToken ;
		private bool AV30isImpersonate ;
		private bool AV46UserExist ;
		private bool AV62UserIsDlt ;
		private bool AV32isUserOK ;
		private bool AV45UserDataReqComplete ;
		private bool AV33isValidAuthType ;
		private string AV50TokenSSORestFull ;
		private string AV43TokenSSORest ;
		private string AV48UserName ;
		private GeneXus.Http.IGxSession AV49WebSession ;
		private SdtSessionSDT aP3_Session ;
		private GXBaseCollection<SdtErrorSDT> aP4_Errors ;
		private GeneXus.Http.Client.GxHttpClient AV28httpClient ;
		private GxSimpleCollection<string> AV58GAMArraySpecialToken ;
		private GXBaseCollection<SdtErrorSDT> AV16Errors ;
		private GXBaseCollection<SdtErrorSDT> AV17ErrorsSes ;
		private SdtApplicationSDT AV10Application ;
		private SdtApplicationSDT AV14CurrentApplication ;
		private SdtCacheRepository AV13CacheRepository ;
		private SdtCacheRepository_Authentication AV11AuthenticationType ;
		private SdtErrorSDT AV15Error ;
		private SdtGAMAuthenticationUserExecuteEventsSDT AV19GAMAuthenticationUserExecuteEventsSDT ;
		private SdtGAMExternalAuthenticationOutputSDT AV20GAMExternalAuthenticationOutput ;
		private SdtGAMGeneralSettingSDT AV21GAMGeneralSettingSDT ;
		private SdtGAMGetSessionFromDBForeach_SDT AV22GAMGetSessionFromDBForeach_SDT ;
		private SdtGAMGetSessionFromDBOutput_SDT AV23GAMGetSessionFromDBOutput_SDT ;
		private SdtGAMGetSessionFromDBValid_SDT AV24GAMGetSessionFromDBValid_SDT ;
		private SdtGAMSessionJSON_SDT AV25GAMSessionJSON_SDT ;
		private SdtRequestTokenAndUserInfoSDT AV36RequestTokenAndUserInfoSDT ;
		private SdtSessionSDT AV38Session ;
		private SdtUserSDT AV44User ;
		private SdtAPISessionParSDT AV39SessionPar ;
		private SdtValidRequiredDataParSDT AV54ValidRequiredDataPar ;
	}

}
