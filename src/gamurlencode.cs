/*
 * Percent-encodes text with Uri.EscapeDataString, so reserved characters and spaces become %XX
 * escapes; null gives an empty string.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The text, percent-encoded.
	/// </summary>
	public class gamurlencode : GXProcedure
	{
		public gamurlencode( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_Text ,
							 out string aP1_EncodedText )
		{
			aP1_EncodedText = Uri.EscapeDataString(aP0_Text ?? "");
		}
	}
}
