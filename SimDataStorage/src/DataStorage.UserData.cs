using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using SimCore;
using SyvoLia;
using SyvoLia.Baseclasses;


namespace SimDataStorage
{
	/// <summary>
	/// Storage for the simulation
	/// </summary>
	public partial class DataStorage : ISimStat, IDisposable
	{
		/// <summary>
		/// Returns null when no connection is made, when no row matches, or when any step throws.
		/// Otherwise returns the decoded Data column of the first matching row.
		/// </summary>
		public byte[] LoadUserData( int saveID, string moduleId, string dataId )
		{
			DbConnection connection = null;
			byte[] result = null;
			try
			{
				connection = Connect( DataStorage.DatabaseSettings.Empty );
				if( connection == null )
					return null;
				OpenDatabaseConnection( connection );

				DataSet dataSet = new DataSet( );
				DataRow dr = null;
				// Retrieve UserData from the db
				DbDataAdapter dataAdapter = DatabaseFactory.CreateDataAdapter( string.Format( "SELECT * FROM UserData WHERE SaveID={0} AND ModuleId = '{1}' and DataId = '{2}'", saveID, ( moduleId ?? "" ).Replace( "'", "''" ), ( dataId ?? "" ).Replace( "'", "''" ) ), connection );
				dataAdapter.Fill( dataSet );
				if( dataSet.Tables[ 0 ].Rows.Count > 0 )
				{
					dr = dataSet.Tables[ 0 ].Rows[ 0 ];
					string asciiData = Convert.ToString( dr[ "Data" ] );
					// The buffer has one byte per character of the stored text, so "abc" yields a
					// 3-byte array filled from offset 0.
					result = new byte[ asciiData.Length ];
					ConvertToMemoryStream( asciiData, 0, result.Length, result );
				}

				CloseDatabaseConnection( connection );
			}
			catch( Exception e )
			{
				// Errors are swallowed and the connection is still closed, so callers see null
				// instead of an exception.
				CloseDatabaseConnection( connection );
			}

			return result;
		}

		/// <summary>
		/// Removes all ViewSettings objects between minOrderID and maxOrderID ids for a particular saveID. 
		/// If minOrderID=0 and maxOrderID=1 then all objects with OrderID between 0 and 1 are 
		/// removed (inclusive removal).
		/// </summary>
		/// <param name="minOrderID"></param>
		/// <param name="maxOrderID"></param>
		public void RemoveViewSettings( int saveID, int minOrderID, int maxOrderID)
		{
			DbCommand command = null;
			string sql = "";
			DbConnection connection = null;
			try
			{
				connection = Connect( DataStorage.DatabaseSettings.Empty );
				OpenDatabaseConnection(connection );

				// BETWEEN includes both bounds. If minOrderID is greater than maxOrderID, no rows
				// match and nothing is deleted.
				sql = string.Format( "DELETE FROM ViewSettings WHERE SaveID = {0} AND OrderID BETWEEN {1} AND {2}", saveID, minOrderID, maxOrderID );
	
				command = connection.CreateCommand( );
				command.CommandText = sql;
				command.ExecuteNonQuery( );
				CloseDatabaseConnection( connection );
			}
			catch( Exception e )
			{
				CloseDatabaseConnection( connection );
			}
		}
	}
}
