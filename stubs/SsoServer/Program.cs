// Stand-in for the central SSO REST server. It answers requesttokenanduserinfo from ssoserver.json:
// the client ids it accepts and the tokens it has issued, each with its "token" and "user" parts.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ssoserver.json")));
WebApplication app = WebApplication.CreateBuilder(args).Build();
app.MapGet("/oauth/gam/v2.0/requesttokenanduserinfo", (HttpRequest request) =>
{
	string clientId = request.Headers["Client_id"].ToString();
	string token = request.Headers["Authorization"].ToString();
	if ( ! data["clients"].AsArray().Any(client => (string)client == clientId) )
		return Results.Json(new { code = 39, message = "The client is not accepted." }, statusCode: 401);
	JsonNode issued = data["tokens"].AsArray().FirstOrDefault(t => (string)t["token"]["access_token"] == token);
	if ( issued == null )
		return Results.Json(new { code = 122, message = "The token is not valid." }, statusCode: 401);
	return Results.Text(issued.ToJsonString(), "application/json");
});
app.Run();
