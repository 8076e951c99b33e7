/*
 * Edits a ConcreteVehicle simulation object through one of two property boxes and exposes its
 * tank, cement-time and fill statistics. Whichever of GetPropertyBoxAll or GetPropertyBoxSmall ran
 * last decides what Verify and SaveData act on, since each clears the other box reference.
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
	public class GraphicConcreteVehicle : GraphicVehicle, ISerializable
	{
		private PropertyAllConcrete pbAll = null;
		private PropertySmallConcrete pbSmall = null;

		public GraphicConcreteVehicle(string name, Guid id)
		{
			m_SimVehicle = new ConcreteVehicle(false, id);
			this.SimVehicle.Name = name;
			this.Type = SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.Concrete;
		}

		protected GraphicConcreteVehicle(SerializationInfo info, StreamingContext context) : base(info, context){}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
		}

		public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
		{
			pbAll = new PropertyAllConcrete(this, setDirty, toolTip, new NameChangeDelegate(NameChange));
			this.SetDirty = setDirty;
			pbSmall = null;

			return pbAll;
		}

		public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
		{
			pbSmall = new PropertySmallConcrete(this, setDirty, toolTip, pmCallback);
			this.SetDirty = setDirty;
			pbAll = null;

			return pbSmall;
		}

		/// <summary>
		/// Only full-box verification can fail; the small-box and general cases leave Error empty
		/// and return true.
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
					break;
				case VerifyTypeEnum.General:										
					break;
			}

			if(Error != "")
				return false;

			return true;
		}

		/// <summary>
		/// The full box takes precedence and saves into this vehicle; otherwise the small box saves
		/// and its error text is not used.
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

		private void NameChange(GraphicVehicle veh, string newName)
		{
			this.Name = newName;
		}

		public int TankVolumeInLitres { get { return((ConcreteVehicle)m_SimVehicle).TankVolumeInLitres; } set { ((ConcreteVehicle)m_SimVehicle).TankVolumeInLitres = value; } }
		public int MaxTime4Cement{ get { return((ConcreteVehicle)m_SimVehicle).MaxTime4Cement; } set { ((ConcreteVehicle)m_SimVehicle).MaxTime4Cement = value; } }
		public bool UnlimitedCapacity { get { return((ConcreteVehicle)m_SimVehicle).UnlimitedCapacity; } set { ((ConcreteVehicle)m_SimVehicle).UnlimitedCapacity = value; } }

		/// <summary>
		/// Sums the TimesFilled counts, e.g. {2, 3} gives 5; the result is 0 when the array is
		/// null.
		/// </summary>
		public int TotalTimesFilled { get { int totalTimes = 0; if(((ConcreteVehicle)m_SimVehicle).TimesFilled != null) { for (int i = 0; i < ((ConcreteVehicle)m_SimVehicle).TimesFilled.Length; i++) totalTimes += ((ConcreteVehicle)m_SimVehicle).TimesFilled[i]; } return totalTimes; } }
		/// <summary>
		/// Total fill time divided by the total fill count: TotalTimes4Fill {10, 20} with 5 fills
		/// gives 30 / 5 = 6; with no fills it returns 0 instead of dividing by zero.
		/// </summary>
		public double AvgTimeFilled{ get { double avgTime = 0; if(((ConcreteVehicle)m_SimVehicle).TotalTimes4Fill != null) { for (int i = 0; i < ((ConcreteVehicle)m_SimVehicle).TotalTimes4Fill.Length; i++) avgTime += ((ConcreteVehicle)m_SimVehicle).TotalTimes4Fill[i]; } if(TotalTimesFilled == 0) return 0; else return avgTime/TotalTimesFilled; } }
		public double TotalFaces { get { return((ConcreteVehicle)m_SimVehicle).TotalFaces; } }
	}
}
