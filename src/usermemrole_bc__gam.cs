/*
 * Supplies an empty cursor set for the data store named "GAM": getCursors fills the shared static
 * definition array once and returns no cursors, while parameter binding is passed to the base
 * helper.
 */
using System;
using GeneXus.Data;
using System.Web;
namespace GeneXus.Security.API {
	public class usermemrole_bc__gam : GeneXus.Data.NTier.DataStoreHelperBase, GeneXus.Data.NTier.IDataStoreHelper
	{
		static GeneXus.Data.NTier.ADO.CursorDef[]  def ;
		public GeneXus.Data.NTier.ICursor[] getCursors( )
		{
			cursorDefinitions();
			GeneXus.Data.NTier.ICursor[] cursors  =  new GeneXus.Data.NTier.ADO.Cursor[0] ;
			return cursors ;
		}

		void cursorDefinitions( )
		{
			// The static array is created only on the first call and then shared by all instances.
			if ( def == null )
			{
				def = new GeneXus.Data.NTier.ADO.CursorDef[0] ;
			}
		}

		public void getResults( int cursor ,  GeneXus.Data.NTier.IFieldGetter rslt ,  Object[] buf )
		{
		}

		public override string getDataStoreName( )
		{
			return "GAM";
		}

		public usermemrole_bc__gam( )
		{
		}

		void GeneXus.Data.NTier.IDataStoreHelper.setParameters( int cursor ,  GeneXus.Data.NTier.IFieldSetter rslt ,  Object[] parms )
		{
			base.setParameters(cursor, rslt, parms);
		}

	}
}
