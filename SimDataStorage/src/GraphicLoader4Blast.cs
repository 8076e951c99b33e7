/*
 * Wraps a Load4BlastVehicle simulation model for the editor. The constructor creates the model and
 * marks it as a loader; GetPropertyBoxAll or GetPropertyBoxSmall builds one panel and clears the
 * other, and SaveData writes from whichever panel remains. Capacity, TimeToFill and production
 * times pass straight through to the model, and setting ActivityTimeType also pushes the type onto
 * the production time list.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

using SyvoLia.Baseclasses;

using SimDataStorage.PropertyBoxes;

using SimBasics;

namespace SimDataStorage
{
	/// <summary>
	/// Explosive loading vehicle, with capacity and fill time stored on the Load4BlastVehicle
	/// model.
	/// </summary>
	[Serializable]
	public class GraphicLoader4Blast : GraphicVehicle, ISerializable
	{
		/// <summary>
		/// At most one of these two panel fields is set after a panel is opened; before any is
		/// opened both are null and SaveData does nothing.
		/// </summary>
		private PropertyAllLoader4Blast pbAll = null;
		private PropertySmallLoader4Blast pbSmall = null;

		public GraphicLoader4Blast(string name, Guid id)
		{
			m_SimVehicle = new Load4BlastVehicle(false, id);
			SimVehicle.Name = name;
			this.Type = MineVehicle.VehicleTypeEnum.Loader;
		}

		protected GraphicLoader4Blast(SerializationInfo info, StreamingContext context) : base(info, context){}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
		}

		public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
		{
			pbAll = new PropertyAllLoader4Blast(this, setDirty, toolTip, new NameChangeDelegate(NameChange));
			this.SetDirty = setDirty;
			pbSmall = null;

			return pbAll;
		}

		public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
		{
			// Only this small panel takes the license value.
			pbSmall = new PropertySmallLoader4Blast(this, setDirty, toolTip, pmCallback, license);
			this.SetDirty = setDirty;
			pbAll = null;

			return pbSmall;
		}

		public override bool Verify(VerifyTypeEnum type, out String Error)
		{
			Error = "";

			switch(type)
			{
				case VerifyTypeEnum.BigPropertyBox:	
					// This branch expects the big panel to have been opened last, since pbAll is
					// null otherwise.
					if(pbAll.Verify(out string error) == false)
						Error += error;
					break;

				case VerifyTypeEnum.SmallPropertyBox:					
					// The small panel is saved, not merely checked, during verify; SaveData then
					// saves it again.
					if(pbSmall.SaveData(out string error1) == false)
						Error += error1 + "\n";
					break;
				case VerifyTypeEnum.General:										
					break;
			}

			// Any error text from the chosen check makes the result false.
			if(Error != "")
				return false;

			return true;
		}

		public override void SaveData()
		{
			if(pbAll != null)
			{
				// The big panel takes precedence and saves into this vehicle. The small panel's
				// error text is not used here.
				pbAll.SaveData(this);
			}
			else if(pbSmall != null)
				pbSmall.SaveData(out string error);
		}

		/// <summary>
		/// Handed to the big panel as its rename callback; the vehicle argument is ignored and the
		/// new name always goes to this vehicle.
		/// </summary>
		private void NameChange(GraphicVehicle veh, string newName)
		{
			this.Name = newName;
		}

		/// <summary>
		/// These casts rely on m_SimVehicle being the Load4BlastVehicle that the constructor
		/// creates; values pass through unchecked.
		/// </summary>
		public int Capacity { get { return((Load4BlastVehicle)m_SimVehicle).Capacity; } set { ((Load4BlastVehicle)m_SimVehicle).Capacity = value; } }
		public int TimeToFill { get { return((Load4BlastVehicle)m_SimVehicle).TimeToFill; } set { ((Load4BlastVehicle)m_SimVehicle).TimeToFill = value; } }
        public DistributionInfoList ActivityTimesForProduction { get { return m_SimVehicle.ActivityTimesForProduction; } set { m_SimVehicle.ActivityTimesForProduction = value; } }

        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            set
            {
                // The base setter runs first, then the production list is given the same type.
                base.ActivityTimeType = value;
                // Production times are made on first use so the new distribution type always has a
                // list to apply to.
                if (SimVehicle.ActivityTimesForProduction == null)
                    SimVehicle.ActivityTimesForProduction = new DistributionInfoList(false);

                if (SimVehicle.ActivityTimesForProduction != null)
                    SimVehicle.ActivityTimesForProduction.SetDistributionType(value);

            }
        }

    }
}
