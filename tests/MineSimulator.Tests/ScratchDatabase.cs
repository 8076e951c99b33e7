using System;
using MySql.Data.MySqlClient;
using SimDataStorage;

namespace MineSimulator.Tests
{
    /// <summary>
    /// A database of its own on the MariaDB at 127.0.0.1 (user minesim, as .ci/run makes it), opened as
    /// InitializeDatabase opens the one the settings name, and dropped at the end.
    /// </summary>
    public class ScratchDatabase : IDisposable, IProgress
    {
        private readonly string name = "minesim_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public ScratchDatabase()
        {
            DataStorage.RegistryRoot = @"SOFTWARE\MineSimulatorTests";
            Execute("CREATE DATABASE " + name + " CHARACTER SET utf8mb4");
            string error;
            if (!DataStorage.Instance.SetDatabase(new DataStorage.DatabaseSettings(DataStorage.DatabaseSettings.DatabaseTypeEnum.MySQL, 0,
                "127.0.0.1", name, "minesim", "minesim"), true, out error))
                throw new InvalidOperationException(error);
            // As the MainForm constructor sets it after the licence check; the screens read their texts through it.
            MainForm.rm = (System.Resources.ResourceManager)typeof(MainForm).Assembly.GetType("MineSimulator.MineSim")
                .GetProperty("ResourceManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        }

        private static void Execute(string sql)
        {
            using (MySqlConnection conn = new MySqlConnection("Server=127.0.0.1;Uid=minesim;Pwd=minesim;"))
            {
                conn.Open();
                new MySqlCommand(sql, conn).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            DataStorage.Instance.UnloadDatabase();
            Execute("DROP DATABASE IF EXISTS " + name);
        }

        int IProgress.TotalSteps { set { } }

        void IProgress.ReportProgress(int step, string text) { }
    }
}
