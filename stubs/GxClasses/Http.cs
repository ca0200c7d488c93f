// Stand-in for the runtime's HTTP session, request, response and client: only the members that src/ calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using GeneXus.Application;
using Microsoft.AspNetCore.Http;

namespace GeneXus.Http
{
	public interface IGxSession
	{
		string Get( string key );
		void Set( string key, string value );
	}

	public class GxSession : IGxSession
	{
		readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

		public string Get( string key ) => values.TryGetValue(key, out string value) ? value : "";
		public void Set( string key, string value ) => values[key] = value;
	}
}

namespace GeneXus.Http.Server
{
	/// <summary>The context's current request; a missing value is "".</summary>
	public class GxHttpRequest
	{
		readonly HttpRequest request;

		public GxHttpRequest( IGxContext context )
		{
			request = context.HttpContext?.Request;
		}

		public string Method => request?.Method ?? "";

		public string GetHeader( string name ) => request?.Headers[name].ToString() ?? "";

		/// <summary>A form field, else a query value.</summary>
		public string GetValue( string name )
		{
			if ( request == null )
				return "";
			if ( request.HasFormContentType && request.Form.ContainsKey(name) )
				return request.Form[name].ToString();
			return request.Query[name].ToString();
		}

		/// <summary>The request path up to and including its last "/".</summary>
		public string ScriptPath
		{
			get
			{
				string path = request == null ? "" : request.PathBase.Value + request.Path.Value;
				return path.Substring(0, path.LastIndexOf('/') + 1);
			}
		}
	}

	public class GxHttpResponse
	{
		public GxHttpResponse( IGxContext context )
		{
			Response = context.HttpContext?.Response;
		}

		public HttpResponse Response { get; }

		public void AppendHeader( string name, string value ) => Response.Headers.Append(name, value);

		public void AddString( string value ) => Response.WriteAsync(value).GetAwaiter().GetResult();
	}
}

namespace GeneXus.Http.Client
{
	/// <summary>A failed connection gives StatusCode 0, ErrCode 1 and the reason; it never throws.</summary>
	public class GxHttpClient
	{
		static readonly HttpClient client = new HttpClient();
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
		string body = "";

		public GxHttpClient( IGxContext context )
		{
		}

		public short StatusCode { get; private set; }
		public short ErrCode { get; private set; }
		public string ErrDescription { get; private set; } = "";

		public void AddHeader( string name, string value ) => headers.Add(new KeyValuePair<string, string>(name, value));

		public void Execute( string method, string url )
		{
			try
			{
				using HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
				// A request without a body has no place for content headers such as Content-Type.
				foreach ( KeyValuePair<string, string> header in headers )
					request.Headers.TryAddWithoutValidation(header.Key, header.Value);
				using HttpResponseMessage response = client.Send(request);
				StatusCode = (short)response.StatusCode;
				body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				ErrCode = 0;
				ErrDescription = "";
			}
			catch ( Exception e )
			{
				StatusCode = 0;
				body = "";
				ErrCode = 1;
				ErrDescription = e.Message;
			}
		}

		public override string ToString( ) => body;
	}
}
