// Stand-in for the runtime's data-store layer: only the members that src/ calls.
using System;
using GeneXus.Application;

namespace GeneXus.Data.NTier
{
	public static class DataStoreUtil
	{
		/// <summary>The data lives in an in-memory store read by src/, so there is no store to open here.</summary>
		public static void LoadDataStores( IGxContext context )
		{
		}
	}

	public interface ICursor
	{
	}

	public interface IFieldGetter
	{
	}

	public interface IFieldSetter
	{
	}

	public interface IDataStoreHelper
	{
		ICursor[] getCursors( );
		string getDataStoreName( );
		void setParameters( int cursor, IFieldSetter stmt, Object[] parms );
	}

	public class DataStoreHelperBase
	{
		public virtual string getDataStoreName( )
		{
			return "Default";
		}

		/// <summary>A helper with no cursors has no statement parameters to bind.</summary>
		public virtual void setParameters( int cursor, IFieldSetter stmt, Object[] parms )
		{
		}
	}
}

namespace GeneXus.Data.NTier.ADO
{
	public class Cursor : ICursor
	{
	}

	public class CursorDef
	{
	}
}
