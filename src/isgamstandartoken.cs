using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Whether the token is standard: "&lt;repository GUID&gt;!&lt;key&gt;", with a key that is not empty.
	/// </summary>
	public class isgamstandartoken : GXProcedure
	{
		public isgamstandartoken( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public bool executeUdp( string aP0_Token )
		{
			GxSimpleCollection<string> parts = GxRegex.Split(aP0_Token, "!");
			return ( parts.Count == 2 ) && Guid.TryParse(parts.Item(1), out _) && ! String.IsNullOrEmpty(StringUtil.RTrim( parts.Item(2)));
		}
	}
}
