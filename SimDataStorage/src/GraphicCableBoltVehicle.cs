/*
 * Wraps a CableBoltVehicle made in the constructor and offers a full and a small property box over
 * this wrapper. Only one box is held at a time, because opening either one clears the other.
 * Verify and SaveData then act on whichever box was opened last. The full box is checked through
 * its Verify and written through SaveData(this), while the small box is both checked and written
 * through its SaveData. Renames made in the full box come back through NameChange, which sets this
 * wrapper's Name.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;


using SimBasics;
using SimCore;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimDataStorage.PropertyBoxes;

namespace SimDataStorage
{
    /// <summary>
    /// Cable-bolting vehicle wrapper: holds no per-face distributions, only property boxes over a
    /// CableBoltVehicle.
    /// </summary>
    [Serializable]
    public class GraphicCableBoltVehicle :
		GraphicVehicle, 
		ISerializable, ISimStat
    {
        #region GenAll


        /// <summary>
        /// Creates the inner CableBoltVehicle from the given ID, then names it and marks the
        /// wrapper's Type as CableBolter.
        /// </summary>
        public GraphicCableBoltVehicle(string name, Guid id)
        {
            m_SimVehicle = new CableBoltVehicle(false, id);
            m_SimVehicle.Name = name;
            Type = MineVehicle.VehicleTypeEnum.CableBolter;
        }

        protected GraphicCableBoltVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Adds no fields of its own, so the deserialisation constructor only defers to the base.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            
        }

        // PropertyAll
        private SimDataStorage.PropertyBoxes.PropertyAllCableBoltVehicle pbAll;
        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            // The full box gets this wrapper rather than the inner vehicle, plus NameChange so
            // that renames typed in the box update this wrapper's Name.
            pbAll = new SimDataStorage.PropertyBoxes.PropertyAllCableBoltVehicle(this, 
                setDirty, toolTip, new NameChangeDelegate(NameChange));
            SetDirty = setDirty;

            // Clearing the small box makes the full box the one that Verify and SaveData use.
            pbSmall = null;

            return pbAll;
        }

        // Prop small
        private SimDataStorage.PropertyBoxes.PropertySmallCableBoltVehicle pbSmall;
        public override SimDataStorage.PropertyBoxes.PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, 
            ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            pbSmall = new SimDataStorage.PropertyBoxes.PropertySmallCableBoltVehicle(this, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;


            pbAll = null;

            return pbSmall;
        }

        // Verify
        public override bool Verify(VerifyTypeEnum type, out string Error)
        {
            Error = "";
            string strErr = "";
            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    // Assumes GetPropertyBoxAll was the last box opened, because
                    // GetPropertyBoxSmall sets pbAll to null.
                    if (!pbAll.Verify(out strErr))
                    {
                        Error += strErr;
                    }

                    break;

                case VerifyTypeEnum.SmallPropertyBox:
                    // Small-box checking here calls SaveData, so checking the small box also
                    // writes its values.
                    if (!pbSmall.SaveData(out strErr))
                    {
                        Error += strErr;
                    }

                    break;

                case VerifyTypeEnum.General:

                    break;
            }
            // The result depends only on whether error text was collected, so the General case
            // always returns true.
            if (Error != "")
            {
                return false;
            }
            return true;
        }
        public override void SaveData()
        {
            // At most one box is non-null here, and the small box's output message is discarded.
            if (pbAll != null)
            {
                pbAll.SaveData(this);
            }
            else if (pbSmall != null)
            {
                string info = "";
                pbSmall.SaveData(out info);
            }
        }

        #endregion GenAll

        #region ChangeMethods
        private void NameChange(GraphicVehicle veh, string newName)
        {
            this.Name = newName;
        }
        #endregion ChangeMethods
    }
}
