/*
 * Builds the general settings from environment variables on every call, with nothing cached.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The general settings, from the environment variables GAM_ENABLETRACING and GAM_DEFAULTREPOSITORY.
	/// </summary>
	public class gamgetgamgeneralsetting : GXProcedure
	{
		public gamgetgamgeneralsetting( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( out SdtGAMGeneralSettingSDT aP0_GAMGeneralSettingSDT )
		{
			aP0_GAMGeneralSettingSDT = new SdtGAMGeneralSettingSDT(context);
			// TryParse leaves 0 when the variable is unset, empty or out of range, so both "yes"
			// and "40000" give 0.
			short.TryParse(Environment.GetEnvironmentVariable("GAM_ENABLETRACING"), out short enableTracing);
			aP0_GAMGeneralSettingSDT.gxTpr_Enabletracing = enableTracing;
			// An unset variable gives "".
			aP0_GAMGeneralSettingSDT.gxTpr_Defaultrepository = Environment.GetEnvironmentVariable("GAM_DEFAULTREPOSITORY") ?? "";
		}
	}
}
