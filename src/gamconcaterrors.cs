using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Appends the second error list to the first.
	/// </summary>
	public class gamconcaterrors : GXProcedure
	{
		public gamconcaterrors( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( ref GXBaseCollection<SdtErrorSDT> aP0_Errors ,
							 GXBaseCollection<SdtErrorSDT> aP1_ErrorsToAdd )
		{
			aP0_Errors.AddRange(aP1_ErrorsToAdd);
		}
	}
}
