using System.Collections.Generic;
using SimBasics;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace SimStat
{
	/// <summary>
	/// Reaches the statistics tree of the loaded model through the program's storage: the
	/// structure of inputs and outputs, and the value at a path (coord) of that tree.
	/// </summary>
	public class SimStatStructureHandler
	{
		private ModelDataHolder ModelData;
		private StructureTypeEnum StructureType;

		public SimStatStructureHandler(ModelDataHolder modelData, StructureTypeEnum structureType)
		{
			ModelData = modelData;
			StructureType = structureType;
			if (modelData != null) DataStorage.Instance.SimStatModel = modelData;
		}

		/// <summary>
		/// The top of the tree, or null while no model is loaded.
		/// </summary>
		public CommonInfoList Structure
		{
			get
			{
				if (ModelData == null) return null;
				return DataStorage.Instance.GetStructure(new List<CommonInfo>(), 0,
					StructureType == StructureTypeEnum.AllCombinations ? ReportType.CompleteOptimization : ReportType.CurrentOptimization);
			}
		}

		public object GetValue(List<CommonInfo> coord)
		{
			return DataStorage.Instance.GetValue(coord, 0);
		}

		public void SetValue(List<CommonInfo> coord, object value)
		{
			DataStorage.Instance.SetValue(coord, 0, value);
		}
	}
}
