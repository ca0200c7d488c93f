/*
 * Calls the security procedures in process and checks their outputs: scope expansion and
 * filtering, the cookie path, data store helpers, access token cleanup, token forms, session
 * lookup and user search. The session and user tests add to or read the repository returned by
 * GAMDataStore.GetRepository(""), so they depend on its sample data.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Security.API;
using GeneXus.Utils;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace GeneXus.Security.Tests
{
	public class ProcedureTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test has its own context.
		/// </summary>
		readonly GxContext context = new GxContext();

		[Fact]
		public void Fullcontrol_expands_to_the_scopes_the_application_allows( )
		{
			SdtCacheRepository repository = new SdtCacheRepository(context);
			// All four allow flags are on, so the web expansion may include every optional scope.
			SdtApplicationSDT application = new SdtApplicationSDT(context) { gxTpr_Clientallowgetuseradditionaldata = true, gxTpr_Clientallowgetsessioninitialproperties = true, gxTpr_Clientallowgetuserroles = true, gxTpr_Clientallowgetuserrolesrest = true };
			// Worked example: "FullControl " matches despite its case and trailing space, and is
			// replaced by the user data scopes, with openid and email following in order; a scope
			// without fullcontrol comes back only trimmed.
			new gamexpandscopefullcontrol(context).execute(repository, application, "web", "openid+FullControl +email", out string web);
			new gamexpandscopefullcontrol(context).execute(repository, application, "web", " openid+email ", out string unchanged);
			// For v20 the expected result keeps a leading "+" and only gam_user_roles from the
			// expansion; the asserts pin these exact strings.
			new gamexpandscopefullcontrol(context).execute(repository, application, "v20", "fullcontrol+openid", out string rest);
			Assert.Equal("gam_user_data+gam_user_additional_data+gam_session_initial_prop+gam_user_roles+openid+email", web);
			Assert.Equal("openid+email", unchanged);
			Assert.Equal("+gam_user_roles+openid", rest);
		}

		[Fact]
		public void Cookie_path_is_the_cleaned_and_encoded_script_path( )
		{
			DefaultHttpContext http = new DefaultHttpContext();
			// The procedure reads the request path through the context, so the fake HTTP context
			// is attached before the calls.
			context.HttpContext = http;
			// The last segment is dropped, the doubled slash collapsed and the space
			// percent-encoded; "/a;b/page" loses its semicolon, and a one-segment path gives "/".
			http.Request.Path = "/app//my dir/page";
			Assert.Equal("/app/my%20dir", new getscriptpathtocookie(context).executeUdp(new SdtCacheRepository(context)));
			http.Request.Path = "/a;b/page";
			Assert.Equal("/ab", new getscriptpathtocookie(context).executeUdp(new SdtCacheRepository(context)));
			http.Request.Path = "/page";
			Assert.Equal("/", new getscriptpathtocookie(context).executeUdp(new SdtCacheRepository(context)));
		}

		[Fact]
		public void Data_store_helpers_have_no_cursors_and_name_the_store( )
		{
			// Both helpers must report no cursors and the store name GAM, and must accept
			// setParameters with empty arguments without throwing.
			foreach ( IDataStoreHelper helper in new IDataStoreHelper[] { new usermemrole_bc__gam(), new userrepository_bc__gam() } )
			{
				Assert.Empty(helper.getCursors());
				Assert.Equal("GAM", helper.getDataStoreName());
				helper.setParameters(0, null, new object[0]);
			}
		}

		[Fact]
		public void Access_token_loses_its_scheme_and_an_empty_one_is_error_1( )
		{
			// Spaces and the Bearer or OAuth scheme are stripped through the ref argument; a blank
			// token yields error code 1 as the first item.
			string token = "  Bearer  abc ";
			new cleanaccesstoken(context).execute(ref token, out GXBaseCollection<SdtErrorSDT> errors);
			Assert.Equal("abc", token);
			Assert.Empty(errors);
			token = "OAuth  x";
			new cleanaccesstoken(context).execute(ref token, out errors);
			Assert.Equal("x", token);
			token = " ";
			new cleanaccesstoken(context).execute(ref token, out errors);
			Assert.Equal(1, errors.Item(1).gxTpr_Code);
		}

		[Fact]
		public void Token_forms_are_told_apart( )
		{
			// Worked example: the four "!" parts give server "r!server" (the first two joined),
			// sso "sso" and part 4 "client", so parts are 1-based.
			new gamspecialtokenisssorest(context).execute("r!server!sso!client", out string server, out string sso, out GxSimpleCollection<string> parts, out bool isSSORest);
			Assert.True(isSSORest);
			Assert.Equal(("r!server", "sso", "client"), (server, sso, parts.Item(4)));
			// An empty server part marks the token as not SSO REST, though it still splits into 4
			// parts.
			new gamspecialtokenisssorest(context).execute("r!!sso!client", out server, out sso, out parts, out isSSORest);
			Assert.False(isSSORest);
			Assert.Equal(4, parts.Count);
			// A GUID-shaped repository, "!" and a key form a standard token; the same key after
			// "repository" does not.
			Assert.True(new isgamstandartoken(context).executeUdp("6f0c1e2a-3b4d-4c5e-8f60-718293a4b5c6!5d41"));
			Assert.False(new isgamstandartoken(context).executeUdp("repository!5d41"));
		}

		[Fact]
		public void Valid_scopes_keep_what_the_application_allows_for_the_type( )
		{
			// Only the web roles flag is allowed, so for web gam_user_additional_data is dropped
			// and the valid flags report roles but not additional data; for v20 only openid
			// survives.
			SdtApplicationSDT application = new SdtApplicationSDT(context) { gxTpr_Clientallowgetuserroles = true };
			string scope = "gam_user_data+gam_user_roles+gam_user_additional_data+openid";
			new gamapplicationvalidscopes(context).execute(new SdtCacheRepository(context), application, "web", ref scope, out SdtGAMApplicationValidScopes_SDT valid, out _);
			Assert.Equal("gam_user_data+gam_user_roles+openid", scope);
			Assert.True(valid.gxTpr_Userroles && ! valid.gxTpr_Useradditionaldata);
			scope = "gam_user_data+gam_user_roles+openid";
			new gamapplicationvalidscopes(context).execute(new SdtCacheRepository(context), application, "v20", ref scope, out valid, out _);
			Assert.Equal("openid", scope);
		}
		[Fact]
		public void Session_lookup_checks_the_status_and_the_user_only_when_asked( )
		{
			// Token and user carry a fresh GUID, so each run adds its own session with status D to
			// the repository.
			SdtCacheRepository repository = GAMDataStore.GetRepository("");
			SdtUserSDT user = new SdtUserSDT(context) { gxTpr_Guid = Guid.NewGuid().ToString() };
			GAMDataStore.AddUser(repository, user);
			GAMDataStore.AddSession(repository, new SdtSessionSDT(context) { gxTpr_Token = "lookup-" + user.gxTpr_Guid, gxTpr_Status = "D", gxTpr_User = user });
			SdtGAMGetSessionFromDBForeach_SDT find = new SdtGAMGetSessionFromDBForeach_SDT(context) { gxTpr_Sessionfromdbmode = 1, gxTpr_Token = "lookup-" + user.gxTpr_Guid };
			// Runs the lookup by token with the given checks and returns the first error code, or
			// 0; the session token is filled even when an error is reported.
			long Lookup( SdtGAMGetSessionFromDBValid_SDT valid )
			{
				SdtSessionSDT session = new SdtSessionSDT(context);
				new gamgetsessionfromdbandcompletews(context).execute(repository, find, valid, ref user, ref session, out _, out GXBaseCollection<SdtErrorSDT> errors);
				Assert.Equal(find.gxTpr_Token, session.gxTpr_Token);
				return errors.Count == 0 ? 0 : errors.Item(1).gxTpr_Code;
			}
			// Checking status and user gives 4 for this D session, checking only the user gives 6,
			// and checking neither gives 0.
			Assert.Equal(4, Lookup(new SdtGAMGetSessionFromDBValid_SDT(context) { gxTpr_Sessionstatus = true, gxTpr_Uservalid = true }));
			Assert.Equal(6, Lookup(new SdtGAMGetSessionFromDBValid_SDT(context) { gxTpr_Uservalid = true }));
			Assert.Equal(0, Lookup(new SdtGAMGetSessionFromDBValid_SDT(context)));
		}

		[Fact]
		public void Impersonation_finds_the_local_user_by_name_under_the_type_name( )
		{
			SdtCacheRepository repository = GAMDataStore.GetRepository("");
			string typeName = "local";
			SdtUserSDT remote = new SdtUserSDT(context) { gxTpr_Guid = Guid.NewGuid().ToString(), gxTpr_Name = "alice" };
			// With the boolean argument false no user is found; with true, alice resolves under
			// the type name local to a fixed GUID from the sample data.
			new gamsearchuserbygamremote(context).execute(repository, ref remote, "", "", false, ref typeName, out string guid, out bool exists, out _, out _);
			Assert.False(exists);
			new gamsearchuserbygamremote(context).execute(repository, ref remote, "", "", true, ref typeName, out guid, out exists, out _, out _);
			Assert.True(exists);
			Assert.Equal("7b3e2f10-4c5d-4e6f-8a9b-0c1d2e3f4a5b", guid);
		}
	}
}
