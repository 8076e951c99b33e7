using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Builds the control of one wizard step (0-based) for a format.
	/// </summary>
	public delegate IImportExportStep CreateStepControlDelegate(ImportExportFormat format, int step);

	/// <summary>
	/// Runs one wizard step on the data the step controls saved; false and an error text stop the wizard.
	/// </summary>
	public delegate bool PerformStepDelegate(ImportExportDataHolder info, ImportExportFormat format, int step, out string error);

	/// <summary>
	/// One import or export format offered by a wizard: its name, its steps and the licence features that allow it.
	/// </summary>
	public class ImportExportFormat
	{
		public enum ComplexityEnum : byte { Easy = 1, Intermediate = 2, Advanced = 3 }
		public enum PopularityEnum : byte { Rare, Few, Medium, Many }

		public string Name;
		public string Description;
		public int StepCount;
		public int ID;
		/// <summary>
		/// Licence features of which one must be present; null means none is needed.
		/// </summary>
		public List<int> RequiredLicense;
		public CreateStepControlDelegate CreateStepControl;
		public PerformStepDelegate PerformStep;

		public ImportExportFormat(string name, string description, int stepCount, int id, List<int> requiredLicense,
			CreateStepControlDelegate createStepControl, PerformStepDelegate performStep)
		{
			Name = name;
			Description = description;
			StepCount = stepCount;
			ID = id;
			RequiredLicense = requiredLicense;
			CreateStepControl = createStepControl;
			PerformStep = performStep;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// The data a wizard hands from step to step.
	/// </summary>
	public class ImportExportDataHolder
	{
		public object UserData;
		public string FileName;
	}

	/// <summary>
	/// A wizard step control: it reads its data from the holder, shows it, checks it and writes it back.
	/// </summary>
	public interface IImportExportStep
	{
		void InitializeData(ImportExportDataHolder info);
		void LoadData();
		void SaveData();
		bool Verify(out string error);
	}
}
