using System;
using System.Management;

namespace CodeSupport
{
	public class Feature
	{
		/// <summary>
		/// The licensed features of the key by number (LicenseForm names 1, 10, 23, 24 and 30);
		/// names not found there take numbers from 100 up.
		/// </summary>
		public enum FeatureEnum
		{
			Simulation = 1,
			RunTime = 10,
			ImportNTPGroup = 23,
			ImportM4DDCADFilesGroup = 24,
			ProductionMode = 30,
			SimulationDemo = 100,
			RunSimulations, ViewModelImport, ModifyLogCycles, Mesh, LevelA, LevelB, LevelC, BaseModel,
			ActivityPrecheckWashBay, Academic, Evaluation, HideUnusedComponents, AA_ReadOnly, CementRuntime,
			AlraRa, CG, ExcellOnReport, DriveDevMain, DriveDevMine, NoAC, ProductionActivities, VIEW_ONLY,
		};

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
