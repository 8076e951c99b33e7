/*
 * Wraps a long-hole vehicle for the editing layer: the constructor builds a LongHoleVehicle
 * simulation object with the given name and id and sets the type to LongHole. Production activity
 * times pass straight through to that object, and changing the activity time type also retypes an
 * existing production list. Only one property box, big or small, is held at a time, and Verify and
 * SaveData route to whichever was created last, so a box must be requested before verifying
 * against its type.
 */
using System;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using SimBasics;
using SimCore;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicLongHoleVehicle : GraphicVehicle
    {
        #region private variables
        private PropertyBoxes.PropertyAllLongHoleVehicle pbAll;
        private PropertyBoxes.PropertySmallLongHoleVehicle pbSmall;
        #endregion 

        public GraphicLongHoleVehicle(string name, Guid id)
        {
            m_SimVehicle = new LongHoleVehicle(false, id);
            m_SimVehicle.Name = name;
            Type = SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.LongHole;
        }       
        
        /// <summary>
        /// Reads and assigns the list held by the simulation vehicle directly.
        /// </summary>
        public SyvoLia.Baseclasses.DistributionInfoList ActivityTimesForProduction
        {
            get { return m_SimVehicle.ActivityTimesForProduction; }
            set { m_SimVehicle.ActivityTimesForProduction = value; }
        }

        public override SyvoLia.Baseclasses.DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                return base.ActivityTimeType;
            }
            set
            {
                // The base type is set first; the production list is retyped only when it already
                // exists, and a null list stays null.
                base.ActivityTimeType = value;

                if (SimVehicle.ActivityTimesForProduction != null)
                {                 
                    if (SimVehicle.ActivityTimesForProduction == null)
                        SimVehicle.ActivityTimesForProduction = new DistributionInfoList(false);

                    SimVehicle.ActivityTimesForProduction.SetDistributionType(value);
                }
            }
        }

        #region Serialization

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        protected GraphicLongHoleVehicle(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Adds no entries beyond those of the base class.
            base.GetObjectData(info, context);           
        }

        #endregion

        #region Property boxes creation

        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            // Passing NameChange lets the big box rename this vehicle; clearing pbSmall makes
            // SaveData and Verify use the new big box.
            pbAll = new SimDataStorage.PropertyBoxes.PropertyAllLongHoleVehicle(this, setDirty, toolTip, NameChange);
            SetDirty = setDirty;
            pbSmall = null;
            return pbAll;
        }

        public override PropertyBoxes.PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            pbSmall = new SimDataStorage.PropertyBoxes.PropertySmallLongHoleVehicle(this, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;
            // Clearing pbAll matters because SaveData checks pbAll before pbSmall.
            pbAll = null;
            return pbSmall;
        }

        #endregion 

        #region Verify method

        /// <summary>
        /// BigPropertyBox and SmallPropertyBox need the matching box from the last GetPropertyBox
        /// call, otherwise the null field throws; General and any other type return true with an
        /// empty Error.
        /// </summary>
        public override bool Verify(VerifyTypeEnum type, out string Error)
        {
            Error = "";

            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    string s;
                    if (!pbAll.Verify(out s))
                        Error += s;
                    break;
                case VerifyTypeEnum.SmallPropertyBox:
                    return pbSmall.Verify(out Error);
                case VerifyTypeEnum.General:
                default:
                    break;
            }
            
            if (Error != "")
                return false;
            
            return true;
        }

        #endregion        

        #region Save data method

        public override void SaveData()
        {
            if (pbAll != null)
                pbAll.SaveData(this);
            else
                if (pbSmall != null)
                {
                    string s = "";
                    // The small box reports a message through s, which is not used further.
                    pbSmall.SaveData(out s);                    
                }
        }

        #endregion        

        /// <summary>
        /// Callback handed to the big box; applies the name the box supplies to this vehicle.
        /// </summary>
        void NameChange(GraphicVehicle veh, string newName)
        {
            Name = newName;
        }
    }
}
