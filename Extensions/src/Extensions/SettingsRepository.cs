using Microsoft.Win32;

namespace SyvoLia.Core.Settings
{
	/// <summary>
	/// The program's user settings: one registry key per settings group under the program's key in the current user's hive.
	/// </summary>
	public static class SettingsRepository
	{
		/// <summary>
		/// The program's key in the current user's hive, ending in a backslash.
		/// </summary>
		public static string FullRegistryPath = "Software\\Norbevik\\MineSim\\";

		/// <summary>
		/// The stored value of a setting, or defaultValue when it was never written.
		/// </summary>
		public static object Read(string key, string name, object defaultValue)
		{
			using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(FullRegistryPath + key))
			{
				return regKey == null ? defaultValue : regKey.GetValue(name, defaultValue);
			}
		}

		public static void Write(string key, string name, object value)
		{
			using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(FullRegistryPath + key))
			{
				regKey.SetValue(name, value);
			}
		}

		public static void Remove(string key, string name)
		{
			using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(FullRegistryPath + key, true))
			{
				if (regKey != null)
					regKey.DeleteValue(name, false);
			}
		}
	}
}
