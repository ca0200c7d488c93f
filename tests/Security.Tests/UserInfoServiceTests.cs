/*
 * Calls the running service's userinfo endpoint over HTTP and checks answers, error codes and the
 * trace. Tokens here have the form repository!key with the sample repository; Send, Code and the
 * constants are also used by SsoRestTests. The Repository header test starts a second service with
 * a different default repository, disposed at the end of that test.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json.Nodes;
using GeneXus.Application;
using GeneXus.Security.API;
using Xunit;

namespace GeneXus.Security.Tests
{
	[Collection("servers")]
	public class UserInfoServiceTests
	{
		internal const string Repository = "6f0c1e2a-3b4d-4c5e-8f60-718293a4b5c6";
		internal const string Active = Repository + "!5d41402abc4b2a76b9719d911017c592";
		internal const string MobileKey = "8f1e2d3c4b5a69788796a5b4c3d2e1f0";
		/// <summary>
		/// One static client serves all requests, including those of SsoRestTests.
		/// </summary>
		static readonly HttpClient client = new HttpClient();
		readonly Servers servers;

		public UserInfoServiceTests( Servers servers )
		{
			this.servers = servers;
		}

		internal static (int Status, string Body) Send( string url, string method, params (string Name, string Value)[] headers )
		{
			HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
			// Adding without validation lets blank or unusual values, such as an empty
			// Authorization, reach the service as given.
			foreach ( (string name, string value) in headers )
				request.Headers.TryAddWithoutValidation(name, value);
			HttpResponseMessage response = client.Send(request);
			// Blocks on the body; error answers come back with their status instead of throwing.
			return ((int)response.StatusCode, response.Content.ReadAsStringAsync().Result);
		}

		(int Status, string Body) Get( params (string Name, string Value)[] headers ) => Send(servers.Service.Url + "/oauth/gam/v2.0/userinfo", "GET", headers);

		[Fact]
		public void Userinfo_answers_for_an_active_session( )
		{
			// OPTIONS must answer 200 with an empty body.
			Assert.Equal((200, ""), Send(servers.Service.Url + "/oauth/gam/v2.0/userinfo", "OPTIONS"));
			(int status, string body) = Get(("Authorization", "Bearer " + Active));
			Assert.Equal(200, status);
			JsonNode user = JsonNode.Parse(body);
			Assert.Equal(("alice", "alice@example.com", "Smith"), ((string)user["username"], (string)user["email"], (string)user["last_name"]));
			Assert.Equal("[\"Administrators\",\"Sales\"]", user["roles"].ToJsonString());
			// The form POST to /oauth/userinfo with access_token must return the same body as the
			// GET.
			HttpResponseMessage posted = client.PostAsync(servers.Service.Url + "/oauth/userinfo", new FormUrlEncodedContent(new Dictionary<string, string> { ["access_token"] = Active })).Result;
			Assert.Equal(body, posted.Content.ReadAsStringAsync().Result);
		}

		[Fact]
		public void Client_id_and_key_recover_the_token_and_the_answer_is_encrypted( )
		{
			cleanaccesstoken procedure = new cleanaccesstoken(new GxContext());
			// The key is the parent session token encrypted with MobileKey, and the answer body
			// comes back encrypted with the same key.
			string key = procedure.Encrypt64(Repository + "!7d793037a0760186574b0282f2f435e7", MobileKey);
			(int status, string body) = Get(("Client_id", "mobileapp"), ("Key", key));
			Assert.Equal(200, status);
			Assert.Equal("alice", (string)JsonNode.Parse(procedure.Decrypt64(body, MobileKey))["username"]);
		}

		[Fact]
		public void External_token_is_found_when_the_repository_allows_it( )
		{
			(int status, string body) = Get(("Authorization", "mobile-external-token-0001"));
			Assert.Equal((200, "alice"), (status, (string)JsonNode.Parse(body)["username"]));
		}

		[Fact]
		public void Repository_comes_from_the_header_then_the_default_then_the_token( )
		{
			const string legacy = "0a1b2c3d-4e5f-4061-9273-84a5b6c7d8e9";
			// A Repository header naming the legacy repository gives 401 and 240; a service whose
			// default is that repository gives the same without the header, and 200 once the
			// header names the sample repository.
			Assert.Equal((401, 240), Code(Get(("Authorization", Active), ("Repository", legacy))));
			using Server service = new Server("Security.dll", Server.FreeUrl(), ("GAM_DEFAULTREPOSITORY", legacy));
			string url = service.Url + "/oauth/gam/v2.0/userinfo";
			Assert.Equal((401, 240), Code(Send(url, "GET", ("Authorization", Active))));
			Assert.Equal(200, Send(url, "GET", ("Authorization", Active), ("Repository", Repository)).Status);
		}

		internal static (int, long) Code( (int Status, string Body) answer ) => (answer.Status, (long)JsonNode.Parse(answer.Body)["code"]);

		/// <summary>
		/// PUT is refused with 48 and these keys with 417 and the listed codes; only the empty
		/// token gives 401 with code 1.
		/// </summary>
		[Theory]
		[InlineData("PUT", Active, 417, 48)]
		[InlineData("GET", Repository + "!00000000000000000000000000000001", 417, 122)]
		[InlineData("GET", Repository + "!9e107d9d372bb6826bd81d3542a419d6", 417, 122)]
		[InlineData("GET", Repository + "!d8e8fca2dc0f896fd7cb4cb0031ba249", 417, 103)]
		[InlineData("GET", Repository + "!0cc175b9c0f1b6a831c399e269772661", 417, 111)]
		[InlineData("GET", "", 401, 1)]
		public void Errors_answer_with_the_first_error( string method, string token, int status, long code )
		{
			Assert.Equal((status, code), Code(Send(servers.Service.Url + "/oauth/gam/v2.0/userinfo", method, ("Authorization", token))));
		}

		[Fact]
		public void Trace_shows_no_token_or_key( )
		{
			// Counts the END markers already written, sends three requests, then waits up to 10
			// seconds for three more before checking that the trace has the server-mode step but
			// neither the active key nor MobileKey.
			int ended = servers.Service.Output.Split("====== END").Length;
			Get(("Authorization", Active));
			Get(("Authorization", Active + "!sso!webapp"));
			Get(("Client_id", "mobileapp"), ("Key", new cleanaccesstoken(new GxContext()).Encrypt64(Active, MobileKey)));
			string trace = servers.Service.Output;
			for ( int tries = 0; ( tries < 100 ) && ( trace.Split("====== END").Length < ended + 3 ); tries++ )
			{
				System.Threading.Thread.Sleep(100);
				trace = servers.Service.Output;
			}
			Assert.Contains("GAMTrace-==ValidTokenSSORest_IsServer", trace);
			Assert.DoesNotContain("5d41402abc4b2a76b9719d911017c592", trace);
			Assert.DoesNotContain(MobileKey, trace);
		}
	}
}
