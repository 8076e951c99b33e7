using System;
using System.Data.Common;

namespace SimDataStorage
{
	/// <summary>
	/// This class hold name and adapter for a quary
	/// </summary>
	public class DataAdapterInfo
	{
		public string Name;
		public DbDataAdapter Adapter;

		public DataAdapterInfo( string name, DbDataAdapter da)
		{
			this.Name = name;
			this.Adapter = da;
		}
	}


	/// <summary>
	/// Delegate used when using lists
	/// </summary>
	public static class DBInfoComparer
	{
		/// <summary>
		/// Predicate for List.Find/Exists; set CompareString first, because it is static and shared
		/// by all callers.
		/// </summary>
		public static bool Compare( DataAdapterInfo s)
		{
			return (s.Name.Equals(DBInfoComparer.CompareString));
		}

		public static string CompareString = "";

	}
}
