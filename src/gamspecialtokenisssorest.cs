using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Splits the token on "!"; an SSO REST token has exactly four parts, none empty:
	/// &lt;repository GUID&gt;!&lt;server key&gt;!&lt;sso key&gt;!&lt;client id&gt;. Its server token is the first two parts
	/// joined with "!", its SSO REST token the third.
	/// </summary>
	public class gamspecialtokenisssorest : GXProcedure
	{
		public gamspecialtokenisssorest( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_Token ,
							 out string aP1_ServerToken ,
							 out string aP2_TokenSSORest ,
							 out GxSimpleCollection<string> aP3_GAMArraySpecialToken ,
							 out bool aP4_isSSORest )
		{
			aP3_GAMArraySpecialToken = GxRegex.Split(aP0_Token, "!");
			aP4_isSSORest = ( aP3_GAMArraySpecialToken.Count == 4 ) && aP3_GAMArraySpecialToken.TrueForAll(part => ! String.IsNullOrEmpty(StringUtil.RTrim( part)));
			aP1_ServerToken = aP4_isSSORest ? aP3_GAMArraySpecialToken.Item(1) + "!" + aP3_GAMArraySpecialToken.Item(2) : "";
			aP2_TokenSSORest = aP4_isSSORest ? aP3_GAMArraySpecialToken.Item(3) : "";
		}
	}
}
