/*
 * Rod material that adds a life length, at least 1, to the base material and writes it after the
 * base data when serialized.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for MaterialInfoRod.cs.
	/// </summary>
	/// 
	[Serializable]
	public class MaterialRodInfo : MaterialInfo, System.Runtime.Serialization.ISerializable
	{
		//life length drm must be greater than 0
		private int lifeLengthDRM = 1;

		/// <summary>
		/// The type is passed to the base as given, with no check against rod types.
		/// </summary>
		public MaterialRodInfo(int id, MaterialInfo.MaterialType type) : base(id, type)
		{
		}

		protected MaterialRodInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			// Read with no fallback, so the stored data must contain this key.
			lifeLengthDRM = info.GetInt32("mriLifeLengthDRM");
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("mriLifeLengthDRM", lifeLengthDRM);
		}

		public int LifeLengthDRM
		{
			get 
			{
				return this.lifeLengthDRM;
			}
			set
			{
				if(value <= 0)
				{
					throw new Exception("The total life length must be above 0 drm!");
				}
				this.lifeLengthDRM = value;
			}
		}


	}
}
