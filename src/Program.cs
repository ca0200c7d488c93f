using GeneXus.Application;
using GeneXus.Security.API;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

// The service: the OAuth 2.0 userinfo routes, any HTTP method, each request with its own context.
WebApplication app = WebApplication.CreateBuilder(args).Build();
app.Map("/oauth/gam/v2.0/userinfo", (HttpContext http) => new gamoauth20getuserinfo_internal(new GxContext { HttpContext = http }).execute("v20"));
app.Map("/oauth/userinfo", (HttpContext http) => new gamoauth20getuserinfo_internal(new GxContext { HttpContext = http }).execute("web"));
app.Run();
