/*
 * Typed access to the user-scoped settings through a single shared instance. Each property reads
 * or writes the settings store under its own name and casts the stored value to its type.
 */
using System.Configuration;
using System.Drawing;

namespace MineSimulator
{
    /// <summary>
    /// The user settings of the program (user.config): quick access toolbar, vehicle log settings,
    /// database location, file dialog and layout view window.
    /// </summary>
    internal sealed class SyvoLiaSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that calls from several threads are serialized.
        /// </summary>
        private static SyvoLiaSettings defaultInstance = (SyvoLiaSettings)Synchronized(new SyvoLiaSettings());

        public static SyvoLiaSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Unlike the other settings, this one declares no default value.
        /// </summary>
        [UserScopedSetting]
        public string[] QatItemNames
        {
            get { return (string[])this["QatItemNames"]; }
            set { this["QatItemNames"] = value; }
        }

        /// <summary>
        /// The LogSettings, binary serialized and Base64 encoded.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string LogSettings
        {
            // The stored value is only text; decoding it back into LogSettings happens elsewhere.
            get { return (string)this["LogSettings"]; }
            set { this["LogSettings"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string DatabaseLocation
        {
            get { return (string)this["DatabaseLocation"]; }
            set { this["DatabaseLocation"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string FileDialog
        {
            get { return (string)this["FileDialog"]; }
            set { this["FileDialog"] = value; }
        }

        /// <summary>
        /// The default text "0, 0" is converted by the Point type converter into the origin.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point LayoutViewPosition
        {
            get { return (Point)this["LayoutViewPosition"]; }
            set { this["LayoutViewPosition"] = value; }
        }

        /// <summary>
        /// The default text "0, 0" converts to a zero size, the same way as the position.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Size LayoutViewSize
        {
            get { return (Size)this["LayoutViewSize"]; }
            set { this["LayoutViewSize"] = value; }
        }
    }
}
