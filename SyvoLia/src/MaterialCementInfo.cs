/*
 * Cement material that adds a water-cement ratio, default 0.5, to the base material and writes it
 * after the base data when serialized.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for MaterialInfoCement.cs.
	/// </summary>

	[Serializable]
	public class MaterialCementInfo : MaterialInfo, System.Runtime.Serialization.ISerializable
	{
		//water-cement
		private double waterCement = 0.5;

		public MaterialCementInfo(int id) : base(id, MaterialInfo.MaterialType.Cement)
		{
		}
		
		protected MaterialCementInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			// Unlike the bolt keys, this key is read with no fallback, so the stored data must
			// contain it.
			waterCement = info.GetDouble("mciWC");
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("mciWC", waterCement);
		}

		public double WaterCement
		{
			get
			{
				return this.waterCement;
			}
			set
			{
				// A rejected value leaves the old ratio in place.
				if(value <= 0)
				{
					throw new Exception("Water-Cement must be above 0!");
				}
				this.waterCement = value;
			}
		}
	}
}
