/*
 * Reads and writes named settings in the registry, or reads them from an ini file, choosing the
 * current user or machine-wide location from the static Access value. All state is static:
 * Developer, Application and Root build the key path that ReadRegistry and WriteRegistry open.
 * When FallbackToLocal is set, Read and Write briefly switch Access to User to retry a
 * machine-wide operation that threw.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Reflection;

namespace SimBasics.Settings
{
	public enum AccessType
	{
		User = 0,
		Global
	}
	public enum SourceType
	{
		File = 0,
		Registry
	}

    public static class SimSettings
    {
        static string developer = "SyvoLia";
        static string application = "SMApp";
        /// <summary>
        /// Built only by the three setters below; until one of them runs it keeps its initial
        /// value.
        /// </summary>
        static string sAppKey = "";
        static string root = "";
        static AccessType access = AccessType.User;
        static SourceType source = SourceType.Registry;
        static bool fallbackToLocal = false;
        #region Props
        public static string Developer
        {
            get { return developer; }
            set 
            { 
                developer = value;
                // Rebuilds the path without the Root segment, so Root must be set after Developer
                // and Application for it to stay in the key.
                sAppKey = "SOFTWARE\\" + developer + "\\" + application + "\\";
            }
        }
        public static string Application
        {
            get { return application; }
            set 
            { 
                application = value;
                sAppKey = "SOFTWARE\\" + developer + "\\" + application + "\\";
            }
        }
        public static string Root
        {
            get { return root; }
            set
            {
                root = value;
                sAppKey = "SOFTWARE\\" + developer + "\\" + application + "\\" + root + "\\";
            }
        }
        public static AccessType Access
        {
            get { return access; }
            set { access = value; }
        }
        public static SourceType Source
        {
            get { return source; }
            set { source = value; }
        }
        public static bool FallbackToLocal
        {
            get { return fallbackToLocal; }
            set { fallbackToLocal = value; }
        }
        #endregion

        #region Read, write
        public static object Read(string valueName, object defaultValue)
        {
            object rv = null;
            bool error = false;

            if (source == SourceType.Registry)
            {
               rv = ReadRegistry(valueName,out error);
               // The fallback runs only when ReadRegistry caught an exception; a missing value
               // returns null with error false and goes straight to the default.
               if (fallbackToLocal)
               {
                   // if there is no value, or if there is a general registry error.
                   if ( error && access == AccessType.Global )
                   {
                       // save the previous access type and continue reading from a users registry
                       AccessType fromAccess = access;
                       // Access is shared static state, so during this read any other caller sees
                       // User; restoring it afterwards keeps later calls on the machine-wide key.
                       access = AccessType.User;
                       rv = ReadRegistry(valueName, out error);
                       access = fromAccess;
                   }
               }
               // A null from the registry becomes defaultValue; the ini branch returns its result
               // as read, null included.
               if (rv == null) rv = defaultValue;

            }
            else
            {
                rv = ReadIniFile(valueName);
            }
            return rv;
        }
        public static void Write(string valueName, object value)
        {
            bool rv = false;

            if ( source == SourceType.Registry )
            {
                rv = WriteRegistry(valueName,value);

                if ( fallbackToLocal )
                {
                    // Retries under the current user only when the machine-wide write threw, such
                    // as when the process lacks write rights below LocalMachine.
                    if (!rv && access == AccessType.Global)
                    {
                        // save the previous access type and continue writing to a users registry
                        AccessType fromAccess = access;
                        access = AccessType.User;
                        rv = WriteRegistry(valueName, value);
                        access = fromAccess;
                    }
                }
            }
        }
        #endregion

        #region Registry
        static object ReadRegistry(string valueName, out bool error)
        {

            error = false;
            RegistryKey baseKey;
            // Global maps to LocalMachine and User to CurrentUser, the same choice WriteRegistry
            // makes.
            baseKey = access == AccessType.Global ? Registry.LocalMachine : Registry.CurrentUser;
            RegistryKey key;
            key = baseKey.OpenSubKey(sAppKey);
            try
            {
                // A missing key is created before reading, so a first read leaves an empty key
                // behind and returns null.
                if (key == null)
                    key = baseKey.CreateSubKey(sAppKey);
                object retv;
                retv = key.GetValue(valueName);
                if (retv != null) return retv;
            }
            catch (Exception)
            {
                error = true;
            }
            return null;
        }
        static bool WriteRegistry(string valueName, object value)
        {
            // determine the key to write
            RegistryKey baseKey;
            bool rv = true;
            baseKey = access == AccessType.Global ? Registry.LocalMachine : Registry.CurrentUser;

            // open the key
            RegistryKey key;
            try
            {
                // Opened writable so SetValue can succeed; any failure in opening, creating or
                // setting makes the method return false.
                key = baseKey.OpenSubKey(sAppKey,RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key == null)
                    key = baseKey.CreateSubKey(sAppKey);
                key.SetValue(valueName, value);
            }
            catch (Exception)
            {
                rv = false;
            }
            return rv;
        }
        #endregion

        #region Ini file
        static bool ReadIniParameter(string s, string parName, ref object val)
        {
            int parameterNameLength;

            parameterNameLength = parName.Length;
            // Case-insensitive prefix test; the colon appended by ReadIniFile stops a name from
            // matching a longer name that starts with it.
            if ((s.Length >= parameterNameLength) &&
                (s.Substring(0, parameterNameLength).ToLower() == parName.ToLower()))
            {
                // Keeps everything after the name, with dots turned into commas: for the line
                // 'loadLastFileOnStart: False' and parName 'loadLastFileOnStart:', val becomes '
                // False' with its leading space.
                val = s.Substring(parameterNameLength, s.Length - parameterNameLength).Replace('.', ',');
                return true;
            }
            return false;
        }

        static object ReadIniFile(string valueName)
        {
            // sample lines:        loadLastFileOnStart: False
            string s = "";
            string fileName = "";
            string location="";
            string folder="";
            object retv=null;

            try
            {
                // Global reads the ini file beside the executing assembly, User reads it from the
                // roaming application data folder; either way the file is named after Application.
                if (access == AccessType.Global)
                {
                    location = Assembly.GetExecutingAssembly().Location;
                    folder = Path.GetDirectoryName(location);
                }
                else
                {
                    folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                }
                fileName = folder + "\\" + application + ".ini";
                StreamReader sr = new StreamReader(fileName);
                while (!(sr.EndOfStream))
                {
                    s = sr.ReadLine();
                    // Stops at the first matching line, so later lines with the same name are
                    // ignored.
                    if (ReadIniParameter(s, valueName + ":", ref retv))
                        break;
                }
                sr.Close();
            }
            catch (Exception)
            {
            }
            // Null when the file cannot be opened or no line matches, since the empty catch
            // swallows the exception.
            return retv;
        }
        #endregion

    }
}
