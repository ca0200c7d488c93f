/*
 * Data records passed between the GAM procedures: the cached repository with its authentication
 * types and applications, users with roles, sessions, errors, OAuth 2.0 user info and token
 * replies, and small flag and parameter records. Every type derives from GxUserType, and its
 * constructor takes an IGxContext that it does not keep, so nested defaults can be built with
 * null. String members start as "", dates as DateTime.MinValue, and nested records and collections
 * as new empty instances, so a fresh record has no null member. GAMDataStore fills repositories,
 * users and sessions from connection.gam, and the procedures read the flag records to decide which
 * checks and steps to run.
 */
using System;
using GeneXus.Application;
using GeneXus.Programs.genexussecuritycommon;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	public class SdtErrorSDT : GxUserType
	{
		public SdtErrorSDT( IGxContext context ) { }

		/// <summary>An error with the message that the error domain gives its code.</summary>
		public SdtErrorSDT( IGxContext context, long code )
		{
			// The code lets callers test for a given error, such as 1 for an empty token, 2 for an
			// unknown repository, 3 for an expired session or 39 for an unknown application, as
			// the procedures here raise them.
			gxTpr_Code = code;
			// The message is the error domain's description of this code, looked up with the same
			// context.
			gxTpr_Message = gxdomaingamerrormessages.getDescription(context, code);
		}

		public long gxTpr_Code { get; set; }
		public string gxTpr_Message { get; set; } = "";
	}

	/// <summary>A repository as cached; it holds no users or sessions, so it can be traced whole.</summary>
	public class SdtCacheRepository : GxUserType
	{
		public SdtCacheRepository( IGxContext context ) { }
		/// <summary>
		/// The key that GAMDataStore matches with StringUtil.StrCmp, and the value
		/// gamgetrepositoryandsetconnection writes back when it is given an empty repository GUID.
		/// </summary>
		public string gxTpr_Guid { get; set; } = "";
		public string gxTpr_Namespace { get; set; } = "";
		public short gxTpr_Enabletracing { get; set; }
		public bool gxTpr_Useexternaltokeninmobileapps { get; set; }
		public GxSimpleCollection<short> gxTpr_Oauthprotocols { get; set; } = new GxSimpleCollection<short>();
		public bool gxTpr_Requiredemail { get; set; }
		public bool gxTpr_Requiredfirstname { get; set; }
		public bool gxTpr_Requiredlastname { get; set; }
		public GXBaseCollection<SdtCacheRepository_Authentication> gxTpr_Authentication { get; set; } = new GXBaseCollection<SdtCacheRepository_Authentication>(null, "CacheRepository.Authentication", "");
		/// <summary>
		/// gamgetcacheapplicationdata scans these in order and takes the first match by id, GUID or
		/// client id, so with duplicates the earlier application wins.
		/// </summary>
		public GXBaseCollection<SdtApplicationSDT> gxTpr_Application { get; set; } = new GXBaseCollection<SdtApplicationSDT>(null, "ApplicationSDT", "");
	}

	public class SdtCacheRepository_Authentication : GxUserType
	{
		public SdtCacheRepository_Authentication( IGxContext context ) { }
		public string gxTpr_Type { get; set; } = "";
		public string gxTpr_Name { get; set; } = "";
		public string gxTpr_Impersonate { get; set; } = "";
	}

	public class SdtApplicationSDT : GxUserType
	{
		public SdtApplicationSDT( IGxContext context ) { }
		/// <summary>
		/// A search id of 0 is ignored by gamgetcacheapplicationdata, so this id is matched only
		/// when the search id is non-zero.
		/// </summary>
		public long gxTpr_Id { get; set; }
		/// <summary>
		/// gamgetwebapplication treats an empty GUID on its result as "not found" and raises error
		/// 39.
		/// </summary>
		public string gxTpr_Guid { get; set; } = "";
		/// <summary>
		/// gamgetapplicationbyclientid treats an empty client id on its result as "not found" and
		/// raises error 39.
		/// </summary>
		public string gxTpr_Clientid { get; set; } = "";
		public string gxTpr_Clientencryptionkey { get; set; } = "";
		public DateTime gxTpr_Clientrevoked { get; set; } = DateTime.MinValue;
		/// <summary>
		/// Each plain flag here grants a gam_ scope to "web" requests, and its "rest" counterpart
		/// grants it to "v20" requests in gamapplicationvalidscopes.
		/// </summary>
		public bool gxTpr_Clientallowgetuseradditionaldata { get; set; }
		public bool gxTpr_Clientallowgetsessioninitialproperties { get; set; }
		public bool gxTpr_Clientallowgetuserroles { get; set; }
		/// <summary>
		/// The only flag that lets a "v20" request keep gam_user_data; "web" requests keep that
		/// scope without any flag.
		/// </summary>
		public bool gxTpr_Clientallowremoterestauthentication { get; set; }
		public bool gxTpr_Clientallowgetuseradditionaldatarest { get; set; }
		public bool gxTpr_Clientallowgetsessioninitialpropertiesrest { get; set; }
		public bool gxTpr_Clientallowgetuserrolesrest { get; set; }
		public bool gxTpr_Ssorestenable { get; set; }
		public string gxTpr_Ssorestmode { get; set; } = "";
		public string gxTpr_Ssorestserverurl { get; set; } = "";
		public string gxTpr_Ssorestuserauthenticationtypename { get; set; } = "";
	}

	public class SdtUserSDT : GxUserType
	{
		public SdtUserSDT( IGxContext context ) { }
		/// <summary>
		/// The key for GAMDataStore.User, where a blank GUID returns null;
		/// gamconvertoauthuserinfotouser raises error 7 when this is blank.
		/// </summary>
		public string gxTpr_Guid { get; set; } = "";
		public string gxTpr_Name { get; set; } = "";
		public string gxTpr_Email { get; set; } = "";
		public string gxTpr_Firstname { get; set; } = "";
		public string gxTpr_Lastname { get; set; } = "";
		public string gxTpr_Namespace { get; set; } = "";
		public string gxTpr_Authenticationtypename { get; set; } = "";
		/// <summary>
		/// When user validation is asked for, gamgetsessionfromdbandcompletews raises error 6 if
		/// the stored user is deleted, is not active, or is missing.
		/// </summary>
		public bool gxTpr_Isdeleted { get; set; }
		public bool gxTpr_Isactive { get; set; }
		public bool gxTpr_Isautoregistereduser { get; set; }
		public bool gxTpr_Dontreceiveinformation { get; set; }
		public bool gxTpr_Cannotchangepassword { get; set; }
		public bool gxTpr_Mustchangepassword { get; set; }
		public bool gxTpr_Passwordneverexpires { get; set; }
		public DateTime gxTpr_Datelastchangepassword { get; set; } = DateTime.MinValue;
		/// <summary>
		/// gamgetuserroles copies these from the stored user record; users made from OAuth user
		/// info get roles that carry only a name.
		/// </summary>
		public GXBaseCollection<SdtRoleSDT> gxTpr_Roles { get; set; } = new GXBaseCollection<SdtRoleSDT>(null, "RoleSDT", "");
	}

	public class SdtRoleSDT : GxUserType
	{
		public SdtRoleSDT( IGxContext context ) { }
		/// <summary>
		/// Stays 0 for roles built from OAuth role names.
		/// </summary>
		public long gxTpr_Id { get; set; }
		public string gxTpr_Name { get; set; } = "";
	}

	public class SdtSessionSDT : GxUserType
	{
		public SdtSessionSDT( IGxContext context ) { }
		/// <summary>
		/// Matched in session lookup mode 1.
		/// </summary>
		public string gxTpr_Token { get; set; } = "";
		/// <summary>
		/// Only "A" passes the status check; any other value is error 4.
		/// </summary>
		public string gxTpr_Status { get; set; } = "";
		public short gxTpr_Type { get; set; }
		public string gxTpr_Mode { get; set; } = "";
		public bool gxTpr_Isanonymous { get; set; }
		/// <summary>
		/// When a lookup gives a non-zero application id, the session must carry the same id.
		/// </summary>
		public long gxTpr_Applicationid { get; set; }
		/// <summary>
		/// Matched in session lookup mode 2.
		/// </summary>
		public string gxTpr_Parenttoken { get; set; } = "";
		public string gxTpr_Ssoresttoken { get; set; } = "";
		/// <summary>
		/// Matched in session lookup mode 3.
		/// </summary>
		public string gxTpr_Externaltoken { get; set; } = "";
		/// <summary>
		/// DateTime.MinValue counts as "never expires" in the expiry check.
		/// </summary>
		public DateTime gxTpr_Expires { get; set; } = DateTime.MinValue;
		public DateTime gxTpr_Lastaccess { get; set; } = DateTime.MinValue;
		public string gxTpr_Scope { get; set; } = "";
		/// <summary>
		/// After a lookup this is replaced by the stored user record with the same GUID, when the
		/// store has one.
		/// </summary>
		public SdtUserSDT gxTpr_User { get; set; } = new SdtUserSDT(null);
		/// <summary>
		/// gamassignuserrolestosession replaces the whole collection.
		/// </summary>
		public GXBaseCollection<SdtRoleSDT> gxTpr_Roles { get; set; } = new GXBaseCollection<SdtRoleSDT>(null, "RoleSDT", "");
		public string gxTpr_Initialproperties { get; set; } = "";
		/// <summary>
		/// Returned by the session lookup as the output's Applicationdata.
		/// </summary>
		public string gxTpr_Shareddata { get; set; } = "";
	}

	public class SdtOauth20UserInfoSDT : GxUserType
	{
		public SdtOauth20UserInfoSDT( IGxContext context ) { }
		public string gxTpr_Guid { get; set; } = "";
		public string gxTpr_Username { get; set; } = "";
		public string gxTpr_Email { get; set; } = "";
		public string gxTpr_First_name { get; set; } = "";
		public string gxTpr_Last_name { get; set; } = "";
		/// <summary>
		/// Plain role names, which gamconvertoauthuserinfotouser turns into role records.
		/// </summary>
		public GxSimpleCollection<string> gxTpr_Roles { get; set; } = new GxSimpleCollection<string>();
		public string gxTpr_Initial_properties { get; set; } = "";
		public string gxTpr_Application_data { get; set; } = "";
	}

	public class SdtRequestTokenAndUserInfoSDT : GxUserType
	{
		public SdtRequestTokenAndUserInfoSDT( IGxContext context ) { }
		public SdtRequestTokenAndUserInfoSDT_Token gxTpr_Token { get; set; } = new SdtRequestTokenAndUserInfoSDT_Token(null);
		public SdtOauth20UserInfoSDT gxTpr_User { get; set; } = new SdtOauth20UserInfoSDT(null);
	}

	public class SdtRequestTokenAndUserInfoSDT_Token : GxUserType
	{
		public SdtRequestTokenAndUserInfoSDT_Token( IGxContext context ) { }
		public string gxTpr_Access_token { get; set; } = "";
		public string gxTpr_User_guid { get; set; } = "";
		public long gxTpr_Expires_in { get; set; }
		public string gxTpr_Scope { get; set; } = "";
	}

	public class SdtGAMGeneralSettingSDT : GxUserType
	{
		public SdtGAMGeneralSettingSDT( IGxContext context ) { }
		/// <summary>
		/// 0 when GAM_ENABLETRACING is unset or cannot be read as a short.
		/// </summary>
		public short gxTpr_Enabletracing { get; set; }
		public string gxTpr_Defaultrepository { get; set; } = "";
	}

	public class SdtGAMApplicationValidScopes_SDT : GxUserType
	{
		public SdtGAMApplicationValidScopes_SDT( IGxContext context ) { }
		/// <summary>
		/// gamapplicationvalidscopes sets a flag only when its scope was requested; the others stay
		/// false.
		/// </summary>
		public bool gxTpr_Userdata { get; set; }
		public bool gxTpr_Useradditionaldata { get; set; }
		public bool gxTpr_Sessioninitialprop { get; set; }
		public bool gxTpr_Userroles { get; set; }
	}

	public class SdtGAMGetSessionFromDBOutput_SDT : GxUserType
	{
		public SdtGAMGetSessionFromDBOutput_SDT( IGxContext context ) { }
		public string gxTpr_Applicationdata { get; set; } = "";
	}

	public class SdtGAMGetSessionFromDBValid_SDT : GxUserType
	{
		public SdtGAMGetSessionFromDBValid_SDT( IGxContext context ) { }
		/// <summary>
		/// Checked first; a failure is error 4.
		/// </summary>
		public bool gxTpr_Sessionstatus { get; set; }
		/// <summary>
		/// Checked second; a failure is error 3.
		/// </summary>
		public bool gxTpr_Sessionexpired { get; set; }
		/// <summary>
		/// This step and the two flags below run only after every requested check has passed.
		/// </summary>
		public bool gxTpr_Updatesession { get; set; }
		public bool gxTpr_Savewebsession { get; set; }
		/// <summary>
		/// Checked third; a failure is error 6. Only the first failing check is reported.
		/// </summary>
		public bool gxTpr_Uservalid { get; set; }
		public bool gxTpr_Loaduserroles { get; set; }
	}

	public class SdtGAMGetSessionFromDBForeach_SDT : GxUserType
	{
		public SdtGAMGetSessionFromDBForeach_SDT( IGxContext context ) { }
		/// <summary>
		/// 1 matches by token, 2 by parent token, and 3 by external token. Any other value gives an
		/// empty key, so no session is found.
		/// </summary>
		public short gxTpr_Sessionfromdbmode { get; set; }
		public string gxTpr_Token { get; set; } = "";
		public string gxTpr_Externaltoken { get; set; } = "";
		public string gxTpr_Parenttoken { get; set; } = "";
		public bool gxTpr_Usecurrentrepository { get; set; }
		public long gxTpr_Usethisrepositoryid { get; set; }
		/// <summary>
		/// Narrows only mode 2; when blank, any user matches.
		/// </summary>
		public string gxTpr_Userguid { get; set; } = "";
		/// <summary>
		/// 0 matches any application.
		/// </summary>
		public long gxTpr_Applicationid { get; set; }
	}

	public class SdtGAMExternalAuthenticationOutputSDT : GxUserType
	{
		public SdtGAMExternalAuthenticationOutputSDT( IGxContext context ) { }
		/// <summary>
		/// gamconvertoauthuserinfotouser sets this to the same object it returns as the user.
		/// </summary>
		public SdtUserSDT gxTpr_User { get; set; } = new SdtUserSDT(null);
	}

	public class SdtAPISessionParSDT : GxUserType
	{
		public SdtAPISessionParSDT( IGxContext context ) { }
		public string gxTpr_Mode { get; set; } = "";
		public short gxTpr_Type { get; set; }
		public SdtUserSDT gxTpr_User { get; set; } = new SdtUserSDT(null);
		public long gxTpr_Applicationid { get; set; }
		public bool gxTpr_Loginoauthonestep { get; set; }
		public string gxTpr_Authenticationtype { get; set; } = "";
		public string gxTpr_Authenticationtypename { get; set; } = "";
		public SdtGAMSessionJSON_SDT gxTpr_Sessionjson { get; set; } = new SdtGAMSessionJSON_SDT(null);
		public string gxTpr_Shareddata { get; set; } = "";
		public string gxTpr_Scope { get; set; } = "";
		public string gxTpr_Externaltoken { get; set; } = "";
		public DateTime gxTpr_Externalexpires { get; set; } = DateTime.MinValue;
	}

	public class SdtGAMSessionJSON_SDT : GxUserType
	{
		public SdtGAMSessionJSON_SDT( IGxContext context ) { }
		public string gxTpr_Initialproperties { get; set; } = "";
	}

	public class SdtGAMAuthenticationUserExecuteEventsSDT : GxUserType
	{
		public SdtGAMAuthenticationUserExecuteEventsSDT( IGxContext context ) { }
		/// <summary>
		/// This flag and the next each add one log line in gamauthenticationuserexecuteevents.
		/// </summary>
		public bool gxTpr_Userinserted { get; set; }
		public bool gxTpr_Userupdated { get; set; }
	}

	public class SdtValidRequiredDataParSDT : GxUserType
	{
		public SdtValidRequiredDataParSDT( IGxContext context ) { }
		public bool gxTpr_Requiredemail { get; set; }
		public bool gxTpr_Requiredfirstname { get; set; }
		public bool gxTpr_Requiredlastname { get; set; }
	}
}
