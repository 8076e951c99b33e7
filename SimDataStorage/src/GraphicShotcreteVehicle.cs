/*
 * Edits a ShotcreteVehicle simulation object through one of two property boxes. The box created
 * last, full or small, clears the other reference and decides what Verify and SaveData act on.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

using SyvoLia.Baseclasses;

using SimDataStorage.PropertyBoxes;

using SimBasics;

namespace SimDataStorage
{
	[Serializable]
	public class GraphicShotcreteVehicle : GraphicVehicle, ISerializable
	{
		private PropertyAllShotcrete pbAll = null;
		private PropertySmallShotcrete pbSmall = null;

		public GraphicShotcreteVehicle(string name, Guid id)
		{
			m_SimVehicle = new ShotcreteVehicle(false, id);
			this.SimVehicle.Name = name;
			this.Type = SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.ShotCrete;
		}

		protected GraphicShotcreteVehicle(SerializationInfo info, StreamingContext context) : base(info, context){}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
		}

		public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
		{
			pbAll = new PropertyAllShotcrete(this, setDirty, toolTip, new NameChangeDelegate(NameChange));
			this.SetDirty = setDirty;
			pbSmall = null;

			return pbAll;
		}

		public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
		{
			pbSmall = new PropertySmallShotcrete(this, setDirty, toolTip, pmCallback);
			this.SetDirty = setDirty;
			pbAll = null;

			return pbSmall;
		}

		/// <summary>
		/// Each box case checks only its own box, which must exist from the matching GetPropertyBox
		/// call; small-box messages get a trailing newline, and general verification always passes.
		/// </summary>
		public override bool Verify(VerifyTypeEnum type, out String Error)
		{
			Error = "";

			switch(type)
			{
				case VerifyTypeEnum.BigPropertyBox:	
					if(pbAll.Verify(out string error) == false)
						Error += error;
					break;

				case VerifyTypeEnum.SmallPropertyBox:					
					if(pbSmall.Verify(out string error1) == false)
						Error += error1 + "\n";
					break;
				case VerifyTypeEnum.General:										
					break;
			}

			if(Error != "")
				return false;

			return true;
		}

		/// <summary>
		/// The full box takes precedence and saves into this vehicle; the small box's error text is
		/// not used.
		/// </summary>
		public override void SaveData()
		{
			if(pbAll != null)
			{
				pbAll.SaveData(this);
			}
			else if(pbSmall != null)
				pbSmall.SaveData(out string error);
		}

		/// <summary>
		/// Handed to the full box as its NameChangeDelegate, so a rename there updates this
		/// vehicle's Name.
		/// </summary>
		private void NameChange(GraphicVehicle veh, string newName)
		{
			this.Name = newName;
		}
	}
}
