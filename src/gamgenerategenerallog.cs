using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Writes one line of the general log, "program - text", to standard error.
	/// </summary>
	public class gamgenerategenerallog : GXProcedure
	{
		public gamgenerategenerallog( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_Pgmname ,
							 string aP1_Text )
		{
			Console.Error.WriteLine(aP0_Pgmname + " - " + aP1_Text);
		}
	}
}
