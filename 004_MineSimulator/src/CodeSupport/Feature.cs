using System;
using System.Management;

namespace CodeSupport
{
	public class Feature
	{
		/// <summary>
		/// Undetermined is zero, the default for an unset field.
		/// </summary>
		public enum KeyTypeEnum {Undetermined, SL, HL};
		public enum LicenseTypeEnum
		{
			Unknown,
			Perpetual,
			Expiration,
			Trial,
		};

		public int FeatureID;
		public string HostName;
		public long HaspID;
		public LicenseTypeEnum LicenseType;
		public DateTime StartTime;
		public KeyTypeEnum KeyType;
		public DateTime ExpDate;
		/// <summary>
		/// Stays -1 until set, which no real user count can be.
		/// </summary>
		public int Concurrency = -1;
	}
}
