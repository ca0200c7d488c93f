using System.Text.Json.Nodes;
using GeneXus.Application;
using GeneXus.Security.API;
using GeneXus.Utils;
using Xunit;
using static GeneXus.Security.Tests.UserInfoServiceTests;

namespace GeneXus.Security.Tests
{
	[Collection("servers")]
	public class SsoRestTests
	{
		const string Central = "9a8b7c6d-5e4f-4a3b-8c2d-1e0f9a8b7c6d";
		const string Carol = Central + "!aa11bb22cc33dd44ee55ff6600112233!sso0001!ssoclient";
		const string Dave = Central + "!bb22cc33dd44ee55ff66001122334455!sso0002!ssoclient";
		const string Erin = Central + "!cc33dd44ee55ff6600112233445566!sso0003!ssoclient";
		const string Unknown = Central + "!dd44ee55ff66001122334455667788!sso0009!ssoclient";
		readonly Servers servers;
		readonly GxContext context = new GxContext();
		readonly SdtCacheRepository repository = GAMDataStore.GetRepository("");

		public SsoRestTests( Servers servers )
		{
			this.servers = servers;
		}

		(int Status, string Body) Get( string token ) => Send(servers.Service.Url + "/oauth/gam/v2.0/userinfo", "GET", ("Authorization", token));

		[Fact]
		public void Server_mode_answers_from_the_session_or_its_child_session( )
		{
			(int status, string body) = Get(Active + "!sso!webapp");
			// The session part sso and client webapp make the service answer in server mode from
			// the active session.
			Assert.Equal((200, "[\"Administrators\",\"Sales\"]"), (status, JsonNode.Parse(body)["roles"].ToJsonString()));
			string parent = Repository + "!7d793037a0760186574b0282f2f435e7";
			// Child session c0ffee01 of this parent answers for alice; c0ffee02 is refused with
			// 417 and code 122.
			Assert.Equal((200, "alice"), Username(Get(parent + "!c0ffee01!webapp")));
			Assert.Equal((417, 122), Code(Get(parent + "!c0ffee02!webapp")));
		}

		static (int, string) Username( (int Status, string Body) answer ) => (answer.Status, (string)JsonNode.Parse(answer.Body)["username"]);

		[Fact]
		public void Client_mode_asks_the_central_server_once_and_refuses_what_it_does_not_know( )
		{
			(int status, string body) = Get(Carol);
			Assert.Equal((200, "carol", "[\"Sales\"]"), (status, (string)JsonNode.Parse(body)["username"], JsonNode.Parse(body)["roles"].ToJsonString()));
			Assert.Equal((200, body), Get(Carol));
			Assert.Equal((417, 122), Code(Get(Unknown)));
			// Dave is refused over HTTP even though direct validation gives him a DATACOMPLETE
			// session with status D.
			Assert.Equal((417, 122), Code(Get(Dave)));
		}

		SdtApplicationSDT Application( string clientId, string serverUrl = null )
		{
			SdtApplicationSDT application = new SdtApplicationSDT(context);
			// The JSON round trip yields a copy, so overriding the server URL leaves the
			// repository's application untouched.
			application.FromJSonString(repository.gxTpr_Application.Find(a => a.gxTpr_Clientid == clientId).ToJSonString(false, true), null);
			application.gxTpr_Ssorestserverurl = serverUrl ?? application.gxTpr_Ssorestserverurl;
			return application;
		}

		SdtSessionSDT Validate( SdtCacheRepository repository, string token, SdtApplicationSDT application, out GXBaseCollection<SdtErrorSDT> errors )
		{
			new gamssorestvalidclientapplicationaccesstoken(context).execute(repository, token, application, out SdtSessionSDT session, out errors);
			return session;
		}

		[Fact]
		public void Valid_token_creates_the_user_and_a_session_that_is_found_again_locally( )
		{
			SdtSessionSDT session = Validate(repository, Carol, Application("ssoclient"), out GXBaseCollection<SdtErrorSDT> errors);
			Assert.Empty(errors);
			Assert.Equal(("A", "LOGIN", Carol), (session.gxTpr_Status, session.gxTpr_Mode, session.gxTpr_Externaltoken));
			SdtUserSDT carol = GAMDataStore.Users(repository).Find(u => u.gxTpr_Name == "carol");
			Assert.Equal(("ssorest", "Sales"), (carol.gxTpr_Authenticationtypename, carol.gxTpr_Roles.Item(1).gxTpr_Name));
			// Pointing at port 1, which the test expects to be unreachable, still returns the same
			// session token, so it came from the local session.
			SdtSessionSDT again = Validate(repository, Carol, Application("ssoclient", "http://127.0.0.1:1"), out errors);
			Assert.Equal(session.gxTpr_Token, again.gxTpr_Token);
		}

		[Fact]
		public void Incomplete_required_data_gives_a_datacomplete_session( )
		{
			SdtSessionSDT session = Validate(repository, Dave, Application("ssoclient"), out GXBaseCollection<SdtErrorSDT> errors);
			Assert.Empty(errors);
			Assert.Equal(("D", "DATACOMPLETE"), (session.gxTpr_Status, session.gxTpr_Mode));
		}

		long Error( SdtCacheRepository repository, string token, SdtApplicationSDT application )
		{
			SdtSessionSDT session = Validate(repository, token, application, out GXBaseCollection<SdtErrorSDT> errors);
			// Every failure leaves the session token empty.
			Assert.Equal("", session.gxTpr_Token);
			return errors.Item(1).gxTpr_Code;
		}

		[Fact]
		public void Validation_reports_the_specific_error( )
		{
			// Client mobileapp gives 240; so does ssoclient when the webapp entry, in a JSON copy
			// of the repository, has SSO REST disabled.
			Assert.Equal(240, Error(repository, Carol, Application("mobileapp")));
			SdtCacheRepository webOff = new SdtCacheRepository(context);
			webOff.FromJSonString(repository.ToJSonString(false, true), null);
			webOff.gxTpr_Application.Find(a => a.gxTpr_Clientid == "webapp").gxTpr_Ssorestenable = false;
			Assert.Equal(240, Error(webOff, Carol, Application("ssoclient")));
			Assert.Equal(114, Error(repository, Active, Application("ssoclient")));
			Assert.Equal(98, Error(repository, Erin, Application("ssoclient")));
			SdtApplicationSDT unknownType = Application("ssoclient");
			unknownType.gxTpr_Ssorestuserauthenticationtypename = "nosuchtype";
			Assert.Equal(24, Error(repository, Dave, unknownType));
			Assert.Equal(122, Error(repository, Unknown, Application("ssoclient")));
			Assert.Equal(270, Error(repository, Unknown, Application("ssoclient", "http://127.0.0.1:1")));
		}
	}
}
