using System.Configuration;

namespace IMOService
{
    /// <summary>
    /// User settings of the IMO plug-in: server address, credentials (password stored encrypted)
    /// and time synchronization intervals.
    /// </summary>
    internal sealed class IMOSettings : ApplicationSettingsBase
    {
        private static IMOSettings defaultInstance = (IMOSettings)Synchronized(new IMOSettings());

        public static IMOSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Host of the IMO server; the REST calls go to http://{BaseAddress}/ and the optimizer to
        /// net.tcp://{BaseAddress}:8730/.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string BaseAddress
        {
            get { return (string)this["BaseAddress"]; }
            set { this["BaseAddress"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AuthenticationRequired
        {
            get { return (bool)this["AuthenticationRequired"]; }
            set { this["AuthenticationRequired"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }

        /// <summary>
        /// Password encrypted with Crypto.StringCipher.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Password
        {
            get { return (string)this["Password"]; }
            set { this["Password"] = value; }
        }

        /// <summary>
        /// Simulation seconds between two time synchronizations with the server.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("600")]
        public int TimeSyncInterval
        {
            get { return (int)this["TimeSyncInterval"]; }
            set { this["TimeSyncInterval"] = value; }
        }

        /// <summary>
        /// Wall clock seconds to wait at each time synchronization.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int WallClockInterval
        {
            get { return (int)this["WallClockInterval"]; }
            set { this["WallClockInterval"] = value; }
        }
    }
}
