/*
 * Wraps an OtherVehicle simulation object for the editor, giving it a name and the Other vehicle
 * type, and hands out either a full or a compact property box for it. Whichever box was requested
 * last is kept and the other is cleared, so Verify and SaveData act on the box currently being
 * edited. Serialization stores nothing beyond what the base class writes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SimBasics;
using PelviNor;
using SyvoLia.Baseclasses;
using SimDataStorage.PropertyBoxes;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicOtherVehicle : GraphicVehicle, ISerializable
    {
        private PropertyAllOther pbAll = null;
        private PropertySmallOther pbSmall = null;
        public GraphicOtherVehicle(string name, Guid id)
        {
            // m_SimVehicle is assigned first because the next line names the vehicle through
            // SimVehicle.
            m_SimVehicle = new OtherVehicle(false, id);
            SimVehicle.Name = name;
            Type = MineVehicle.VehicleTypeEnum.Other;       
        }

        protected GraphicOtherVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            // The name-change callback lets the full box rename this vehicle, and clearing pbSmall
            // makes SaveData write from this box alone.
            pbAll = new PropertyAllOther(this, setDirty, toolTip, new NameChangeDelegate(NameChange));
            SetDirty = setDirty;
            pbSmall = null;
            return pbAll;
        }

        public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            pbSmall = new PropertySmallOther(this, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;
            pbAll = null;
            return pbSmall;
        }

        /// <summary>
        /// Only the big-box check can add text here; the small-box and general cases always pass,
        /// and any text left in Error makes the result false.
        /// </summary>
        public override bool Verify(VerifyTypeEnum type, out string Error)
        {
            Error = "";
            string s;
            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    if (!pbAll.Verify(out s))
                        Error +=  s;
                    break;
                case VerifyTypeEnum.SmallPropertyBox:
                    break;
                case VerifyTypeEnum.General:
                    break;
            }
            if (Error != "")
                return false;

            return true;
        }

        public override void SaveData()
        {
            if (pbAll != null)
            {
                pbAll.SaveData(this);
            }
            else if (pbSmall != null)
            {
                // The small box returns an error text through er, which this method does not use.
                string er = "";
                pbSmall.SaveData(out er);
            }
        }

        /// <summary>
        /// Handed to the full property box; the veh argument is ignored and this vehicle's own Name
        /// is set.
        /// </summary>
        private void NameChange(GraphicVehicle veh, string newName)
        {
            Name = newName;
        }
    }

}
