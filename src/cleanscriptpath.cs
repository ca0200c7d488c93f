using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Cuts the path at its first "?" or "#" and drops every control character and ";".
	/// </summary>
	public class cleanscriptpath : GXProcedure
	{
		public cleanscriptpath( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( ref string aP0_ScriptPath )
		{
			string path = aP0_ScriptPath ?? "";
			int end = path.IndexOfAny(new[] { '?', '#' });
			path = ( end >= 0 ) ? path.Substring(0, end) : path;
			aP0_ScriptPath = new string(Array.FindAll(path.ToCharArray(), c => ! Char.IsControl(c) && ( c != ';' )));
		}
	}
}
