// Stand-in for the runtime's application context: only the members that src/ calls.
using Microsoft.AspNetCore.Http;
using GeneXus.Http;

namespace GeneXus.Application
{
	public interface IGxContext
	{
		HttpContext HttpContext { get; set; }
		short Gx_err { get; set; }
		void StatusMessage( string message );
		IGxSession GetSession( );
		bool isAjaxRequest( );
		IGxContext UtlClone( );
		void SetSubmitInitialConfig( IGxContext context );
		void SetDefaultTheme( string theme, bool isDefault );
		void CloseConnections( );
	}

	public class GxContext : IGxContext
	{
		IGxSession session = new GxSession();

		public HttpContext HttpContext { get; set; }
		public short Gx_err { get; set; }

		/// <summary>The trace: one line to standard output.</summary>
		public void StatusMessage( string message )
		{
			System.Console.WriteLine(message);
		}

		public IGxSession GetSession( )
		{
			return session;
		}

		public bool isAjaxRequest( )
		{
			return HttpContext != null && HttpContext.Request.Headers.ContainsKey("GxAjaxRequest");
		}

		/// <summary>A copy bound to the same request and web session.</summary>
		public IGxContext UtlClone( )
		{
			return new GxContext { HttpContext = HttpContext, session = session };
		}

		public void SetSubmitInitialConfig( IGxContext context )
		{
			HttpContext = context.HttpContext;
		}

		/// <summary>This service renders no pages, so there is no theme to set.</summary>
		public void SetDefaultTheme( string theme, bool isDefault )
		{
		}

		/// <summary>The data lives in memory, so there are no connections to close.</summary>
		public void CloseConnections( )
		{
		}
	}
}
