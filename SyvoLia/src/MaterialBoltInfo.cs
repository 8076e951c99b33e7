/*
 * Bolt material that adds a diameter and a cement flag to the base material and writes both after
 * the base data when serialized.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for MaterialInfoBolt.cs.
	/// </summary>
	[Serializable]
	public class MaterialBoltInfo : MaterialInfo, System.Runtime.Serialization.ISerializable
	{
		private int diameter = 30;

		public bool UsedWithCement = false;

		public MaterialBoltInfo(int id) : base(id, MaterialInfo.MaterialType.Bolt)
		{

		}

		/// <summary>
		/// Only the Bolt, BoltWithCement and CementBolt types are accepted; any other throws, but
		/// only after the base constructor has already set the ID.
		/// </summary>
		public MaterialBoltInfo(int id, MaterialInfo.MaterialType type) :base(id, type)
		{
			switch(type)
			{
				case SyvoLia.Baseclasses.MaterialInfo.MaterialType.Bolt:
				break;
				case SyvoLia.Baseclasses.MaterialInfo.MaterialType.BoltWithCement:
					this.UsedWithCement = true;
					break;
				case SyvoLia.Baseclasses.MaterialInfo.MaterialType.CementBolt:
				break;
				default:
					throw new Exception("Invalid type for new bolt!");
			}
		}

		protected MaterialBoltInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			// diameter and cement flag are newly added so must be catched in case we
			// read older files
			try 
			{
				// If "mbiDiameter" is missing, the exception also skips the cement read, so both
				// keep their defaults of 30 and false.
				diameter = info.GetInt32("mbiDiameter");
				this.UsedWithCement = info.GetBoolean("mbiCement");
			} 
			catch 
			{
			}
		}	

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("mbiDiameter", diameter);
			info.AddValue("mbiCement", this.UsedWithCement);
		}

		public int Diameter
		{
			get
			{
				return this.diameter;
			}
			set
			{
				// Zero and negative diameters throw and leave the old value in place.
				if(value <= 0)
				{
					throw new Exception("Diameter must be above 0!");
				}
				this.diameter = value;
			}
		}
	}
}
