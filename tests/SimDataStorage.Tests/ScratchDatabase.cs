using System;
using MySql.Data.MySqlClient;
using SimDataStorage;

namespace SimDataStorage.Tests
{
    /// <summary>
    /// A database of its own on the MariaDB at 127.0.0.1 (user minesim, as .ci/run makes it), dropped at the end.
    /// </summary>
    public class ScratchDatabase : IDisposable
    {
        public const string Server = "127.0.0.1";
        public const string User = "minesim";
        public const string Password = "minesim";
        public readonly string Name = "minesim_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public DataStorage.DatabaseSettings Settings
        {
            get { return new DataStorage.DatabaseSettings(DataStorage.DatabaseSettings.DatabaseTypeEnum.MySQL, 0, Server, Name, User, Password); }
        }

        public ScratchDatabase()
        {
            DataStorage.RegistryRoot = @"SOFTWARE\MineSimulatorTests";
            Execute("CREATE DATABASE " + Name + " CHARACTER SET utf8mb4", false);
        }

        /// <summary>
        /// The first column of the first row the query gives, in this database.
        /// </summary>
        public object Scalar(string sql)
        {
            using (MySqlConnection conn = Open(true))
                return new MySqlCommand(sql, conn).ExecuteScalar();
        }

        public void Execute(string sql, bool inDatabase)
        {
            using (MySqlConnection conn = Open(inDatabase))
                new MySqlCommand(sql, conn).ExecuteNonQuery();
        }

        public MySqlConnection Open(bool inDatabase)
        {
            MySqlConnection conn = new MySqlConnection(string.Format("Server={0};Uid={1};Pwd={2};{3}",
                Server, User, Password, inDatabase ? "Database=" + Name + ";" : ""));
            conn.Open();
            return conn;
        }

        public void Dispose()
        {
            DataStorage.Instance.UnloadDatabase();
            Execute("DROP DATABASE IF EXISTS " + Name, false);
        }
    }

    /// <summary>
    /// Counts the steps a load or save reports.
    /// </summary>
    public class StepCounter : IProgress
    {
        public int Total;
        public int Steps;

        public int TotalSteps { set { Total = value; } }

        public void ReportProgress(int step, string text)
        {
            Steps = step;
        }
    }
}
