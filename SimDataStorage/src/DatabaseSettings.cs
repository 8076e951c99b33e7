using System;

namespace SimDataStorage
{
    public partial class DataStorage
    {
        /// <summary>
        /// Which database to use and how to reach it. A None type means no database is configured;
        /// a Default type (Empty) means the database the storage already uses.
        /// </summary>
        [Serializable]
        public class DatabaseSettings
        {
            public enum DatabaseTypeEnum { None, Default, Access, MsSQL, MySQL }

            public static DatabaseSettings Empty
            {
                get { return new DatabaseSettings() { DatabaseType = DatabaseTypeEnum.Default }; }
            }

            public DatabaseTypeEnum DatabaseType = DatabaseTypeEnum.None;
            /// <summary>
            /// The file path for Access, the database name on a server otherwise.
            /// </summary>
            public string DataBase;
            public string Server;
            public string User;
            public string Pwd;
            public bool TrustedConnection;
            /// <summary>
            /// Access: starts since the last compaction.
            /// </summary>
            public int Extra;

            public DatabaseSettings()
            {
            }

            public DatabaseSettings(string path)
            {
                DatabaseType = DatabaseTypeEnum.Access;
                DataBase = path;
            }

            public DatabaseSettings(DatabaseTypeEnum type, int extra, string server, string database, string user, string pwd)
            {
                DatabaseType = type;
                Extra = extra;
                Server = server;
                DataBase = database;
                User = user;
                Pwd = pwd;
            }
        }
    }
}
