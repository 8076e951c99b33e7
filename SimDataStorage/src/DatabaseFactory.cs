using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace SimDataStorage
{
    public abstract class DatabaseFactory
    {
        /// <summary>
        /// Set by CreateDatabase; every other factory method uses it, so CreateDatabase must run
        /// first.
        /// </summary>
        private static DbProviderFactory DbFactory;

        //store own delegate in a local variable until I need it
        private static RowUpdatedDelegate EventProcess;
        private static DbConnection DC;

        /// <summary>
        /// Only the provider names listed are accepted; any other name throws before the stored
        /// factory changes.
        /// </summary>
        public static DbProviderFactory CreateDatabase(String databaseName)
        {
            DbProviderFactory f = null;
            switch (databaseName)
            {
                case "System.Data.OleDb":
                    f = DbProviderFactories.GetFactory("System.Data.OleDb");
                    break;
                case "System.Data.SqlClient":
                    f = DbProviderFactories.GetFactory("System.Data.SqlClient");
                    break;
                case "MySql.Data.MySqlClient":
                    f = MySql.Data.MySqlClient.MySqlClientFactory.Instance;
                    break;
                default:
                    throw new ApplicationException("Unknown provider");
            }
            DbFactory = f;
            return f;
        }

        public static DbDataAdapter CreateDataAdapter(String query, DbConnection conn)
        {
            DbDataAdapter da = null;	//new adapter
            DbCommand cmd = conn.CreateCommand();	//new command for the new adapter with specific connection and query
            cmd.CommandText = query;
            // The adapter comes from the provider factory but its command comes from the
            // connection, so both must belong to the same provider.
            da = DbFactory.CreateDataAdapter();	//DB-independent way of creating an adapter
            da.SelectCommand = cmd;			//set SelectCommand for adapter's property so call with this connection and query both encapsulated in command
            return da;
                
        }

        public static DbCommandBuilder CreateCommandBuilder(DbDataAdapter da)
        {
            DbCommandBuilder cb = DbFactory.CreateCommandBuilder();		//DB-independent way of creating a command builder
            cb.DataAdapter = da;
            return cb;
        }

        /// <summary>
        /// The delegate and connection are static, so a later call replaces them for every adapter
        /// already attached.
        /// </summary>
        public static void AttachEvent(DbDataAdapter adapter, RowUpdatedDelegate eventProcess, DbConnection dc)
        {
            EventProcess = eventProcess;
            DC = dc;
            if (adapter is MySql.Data.MySqlClient.MySqlDataAdapter)
                ((MySql.Data.MySqlClient.MySqlDataAdapter)adapter).RowUpdated += (sender, e) => EventProcess(sender, e, DC);
            else if (adapter is OleDbDataAdapter)
                ((OleDbDataAdapter)adapter).RowUpdated += new System.Data.OleDb.OleDbRowUpdatedEventHandler(OleDbRowUpdated);
            else
                ((SqlDataAdapter)adapter).RowUpdated += new SqlRowUpdatedEventHandler(SqlRowUpdated);
        }

        private static void OleDbRowUpdated(object sender, OleDbRowUpdatedEventArgs e)
        {
            EventProcess(sender, e, DC);
        }

        private static void SqlRowUpdated(object sender, SqlRowUpdatedEventArgs e)
        {
            EventProcess(sender, e, DC);
        }

        public delegate void RowUpdatedDelegate(object sender, RowUpdatedEventArgs e, DbConnection dc);
         
    }


    public class MyDataAdapter : System.Data.Common.DbDataAdapter
    {
        public void AttachEvent(DataRow row)
        {
            base.CreateRowUpdatedEvent(row, InsertCommand, System.Data.StatementType.Insert, null);
        }
    }
}
