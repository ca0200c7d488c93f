/*
 * Supplies a data-store helper for the GAM store that defines no cursors: the shared cursor
 * definitions are created lazily as an empty array, getCursors returns an empty cursor set,
 * reading results does nothing, and parameter binding is handed to the base helper.
 */
namespace GeneXus.Security.API
{
   using System;
   using System.Runtime.CompilerServices;
   using GeneXus.Data;
   using GeneXus.Data.NTier;
   public class userrepository_bc__gam : GeneXus.Data.NTier.DataStoreHelperBase, GeneXus.Data.NTier.IDataStoreHelper
   {
      /// <summary>
      /// Static, so every instance shares one definitions array, created on the first getCursors
      /// call.
      /// </summary>
      static GeneXus.Data.NTier.ADO.CursorDef[] def ;
      public GeneXus.Data.NTier.ICursor [] getCursors( )
      {
         cursorDefinitions( );
         GeneXus.Data.NTier.ICursor [] cursors = new GeneXus.Data.NTier.ADO.Cursor[]{};
         return cursors;
      }

      private void cursorDefinitions( )
      {
         // The null check means the array is created only on the first call, and later calls reuse
         // it.
         if ( def == null )
         {
            def = new GeneXus.Data.NTier.ADO.CursorDef[]{
            };
         }
      }

      public void getResults( int cursor ,
                              GeneXus.Data.NTier.IFieldGetter rslt ,
                              Object[] buf )
      {
      }

      public override String getDataStoreName( )
      {
         return "GAM";
      }

      void GeneXus.Data.NTier.IDataStoreHelper.setParameters( int cursor ,
                                                              GeneXus.Data.NTier.IFieldSetter rslt ,
                                                              Object[] parms )
      {
		  // The explicit interface member hands binding to the base class's setParameters with the
		  // same arguments.
		  base.setParameters( cursor, rslt, parms);
      }

   }

}
