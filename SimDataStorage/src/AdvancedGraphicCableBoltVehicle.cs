/*
 * Wraps an AdvancedCableBoltVehicle simulation object for editing. The property accessors at the
 * end forward straight to that object. Only one of two property boxes is kept alive at a time, and
 * box-based Verify and SaveData act on whichever box was created last. Penetration rates are kept
 * in step with the defined drill-bit materials through MaterialListChange. General verification
 * checks those rates against the consumables the graphic layout uses.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Windows.Forms;

using SyvoLia.Baseclasses;

using SimDataStorage.PropertyBoxes;

using SimBasics;

namespace SimDataStorage
{
	[Serializable]
	public class AdvancedGraphicCableBoltVehicle : GraphicVehicle, ISerializable, ISimStat
	{
		/// <summary>
		/// At most one of pbAll and pbSmall is non-null: each GetPropertyBox call creates its own
		/// box and clears the other, and SaveData uses that to decide which box to read.
		/// </summary>
		private PropertyAllAdvancedCableBolter pbAll = null;
		private PropertySmallAdvancedCableBolter pbSmall = null;

		public AdvancedGraphicCableBoltVehicle(string name, int id)
		{
			m_SimVehicle = new AdvancedCableBoltVehicle(false, id);
			SimVehicle.Name = name;
			this.Type = MineVehicle.VehicleTypeEnum.Advanced_Cable_Bolt_Machine;
			((AdvancedCableBoltVehicle)m_SimVehicle).PenetrationRates = new GraphicPenetrationRateInfoList();
			MaterialListChange(DataStorage.Instance.DefinedMaterials);
		}

		protected AdvancedGraphicCableBoltVehicle(SerializationInfo info, StreamingContext context) : base(info, context){}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
		}

		public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
		{
			pbAll = new PropertyAllAdvancedCableBolter(this, toolTip, setDirty, new NameChangeDelegate(NameChange));
			this.SetDirty = setDirty;
			pbSmall = null;

			return pbAll;
		}

		public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
		{
			pbSmall = new PropertySmallAdvancedCableBolter(this, setDirty, toolTip, pmCallback);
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
					// The full box saves its data while verifying, which is why SaveData returns
					// early when pbAll is set; its result is returned unchanged.
					return pbAll.SaveData(out Error);
				case VerifyTypeEnum.General:
					if(PenetrationRates != null)
					{
						string errors = "";
						int[] usedConsumable = null;

						// The dictionary keys become the consumable ID array; when the layout has
						// no such dictionary the array stays null and is passed on as null.
						if(this.GraphicLayout.UniqueConsumablesUsed != null)
						{
							System.Collections.IDictionaryEnumerator dictIt = this.GraphicLayout.UniqueConsumablesUsed.GetEnumerator();
							usedConsumable = new int[this.GraphicLayout.UniqueConsumablesUsed.Count];

							for(int i = 0; dictIt.MoveNext() == true; i++)
							{
								usedConsumable[i] = Convert.ToInt32(dictIt.Key);
							}
						}

						if(PenetrationRates.Verify(usedConsumable, out errors) == false)
						{
							// Errors are prefixed with the vehicle name, e.g. a vehicle named B1
							// gives "Vehicle B1:" followed by the rate errors.
							Error += string.Format("Vehicle {0}:{1}", Name, errors);
						}
					}
					break;
				default:
					break;
			}

			if(Error != "")
				return false;

			return true;
		}

		public override void SaveData()
		{
			if(pbAll != null)		//saved all property box - data is saved in verify
				return;

			if(pbSmall != null)
			{
				string error = "";
				pbSmall.SaveData(out error);
			}
		}

		private void NameChange(GraphicVehicle veh, string newName)
		{
			this.Name = newName;
		}

		internal override void UpdateFromOtherVehicle(GraphicVehicle veh)
		{
			base.UpdateFromOtherVehicle (veh);

			// veh must be an AdvancedGraphicCableBoltVehicle or the cast throws
			// InvalidCastException; the arrays are copied element by element into this vehicle's
			// existing arrays, using this vehicle's array lengths.
			AdvancedGraphicCableBoltVehicle cbVeh = (AdvancedGraphicCableBoltVehicle)veh;
			for(int i = 0; i < TimeData.Length; i++)
				this.TimeData[i] = cbVeh.TimeData[i];
			for(int i = 0; i < CementData.Length; i++)
				this.CementData[i] = cbVeh.CementData[i];

			this.MaximumRodLength = cbVeh.MaximumRodLength;
			this.NumberOfBooms = cbVeh.NumberOfBooms;
			this.WorkSpanLength = cbVeh.WorkSpanLength;
			this.TimeVariationPercent = cbVeh.TimeVariationPercent;
		}

		internal override void MaterialListChange(GraphicMaterialList list)
		{
			base.MaterialListChange (list);
			try
			{
				// Stepping i back after RemoveAt stops the entry that shifted into slot i from
				// being skipped; e.g. removing index 1 of 3 moves the old index 2 to 1, which is
				// checked next.
				for(int i = 0; i < PenetrationRates.Count; i++)
				{
					if(list.FindMaterial(PenetrationRates[i].DrillBitID) == null)		//remove material
						((ArrayList)PenetrationRates).RemoveAt(i--);
				}

				// Each bit-type material without a rate gets one with rate 0, so after both loops
				// every defined bit material has an entry and entries for removed materials are
				// gone.
				GraphicMaterialInfo[] gmi = list.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
				if(gmi != null)
				{
					for(int i = 0; i < gmi.Length; i++)	//add material if not found
					{
						if(PenetrationRates.FindPenetrationRate(gmi[i].ID) == null)
						{
							((ArrayList)PenetrationRates).Add(new GraphicPenetrationRateInfo(gmi[i], 0));
						}
					}
				}
			}
			catch{}
		}

		/// <summary>
		/// These accessors forward to the wrapped AdvancedCableBoltVehicle; the array getters hand
		/// back the simulation object's own arrays, so writes into them change that object.
		/// </summary>
		public double[] CementData { get { return ((AdvancedCableBoltVehicle)m_SimVehicle).CementData; } }
		public double[] TimeData { get { return ((AdvancedCableBoltVehicle)m_SimVehicle).TimeData; } }
		public GraphicPenetrationRateInfoList PenetrationRates { get { return (GraphicPenetrationRateInfoList)((AdvancedCableBoltVehicle)m_SimVehicle).PenetrationRates;	} }

		public double MaximumRodLength { get { return ((AdvancedCableBoltVehicle)m_SimVehicle).MaximumRodLength; } set { ((AdvancedCableBoltVehicle)m_SimVehicle).MaximumRodLength = value; } }
		public double DrillSlack { get { return((AdvancedCableBoltVehicle)m_SimVehicle).DrillSlack; } set { ((AdvancedCableBoltVehicle)m_SimVehicle).DrillSlack = value; } }
		public int NumberOfBooms { get { return ((AdvancedCableBoltVehicle)m_SimVehicle).NumberOfBooms; } set { ((AdvancedCableBoltVehicle)m_SimVehicle).NumberOfBooms = value; } }
		public double WorkSpanLength { get { return ((AdvancedCableBoltVehicle)m_SimVehicle).WorkSpanLength; } set { ((AdvancedCableBoltVehicle)m_SimVehicle).WorkSpanLength = value; } }
		public double TimeVariationPercent { get { return ((AdvancedCableBoltVehicle)m_SimVehicle).TimeVariationPercent; } set { ((AdvancedCableBoltVehicle)m_SimVehicle).TimeVariationPercent = value; } }
	}
}
