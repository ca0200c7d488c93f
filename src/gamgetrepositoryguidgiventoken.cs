using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The repository GUID that a standard token starts with; "" for any other token.
	/// </summary>
	public class gamgetrepositoryguidgiventoken : GXProcedure
	{
		public gamgetrepositoryguidgiventoken( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_Token ,
							 out string aP1_RepositoryGUID )
		{
			aP1_RepositoryGUID = new isgamstandartoken(context).executeUdp( aP0_Token) ? GxRegex.Split(aP0_Token, "!").Item(1) : "";
		}
	}
}
