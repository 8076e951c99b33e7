/*
 * Models the secondary production location of a primary/secondary pair and stores only the
 * primary's layout ID in MasterLocationID, which is -1 when unpaired. It is saved with a versioned
 * ISerializable layout and becomes a SyvoLia.Baseclasses.SlaveLocation for the simulation.
 * Verification fails while it is unpaired, and CleanUp clears the primary's SlaveLocationID so the
 * link is removed on both sides.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

using SimBasics;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicSlaveLocation : BaseGraphicLocation, ISerializable
    {
        public int MasterLocationID = -1;

        /// <summary>
        /// Like the primary location, it disallows waste, clears canRecieveRock and starts with a
        /// single constant start delay entry.
        /// </summary>
        public GraphicSlaveLocation()
            : base(LocationTypeEnum.Production)
        {
            AllowNoRock();
            this.GraphicResource = "SimDataStorage.Resources.cross_square.DXF";
            LocationSpecificType = LocationEnum.Slave;
            this.AllowedRockTypeToRecieve[(int)RockTypeEnum.Waste] = false;
            canRecieveRock = false;
            this.StartDelay = new SyvoLia.Baseclasses.DistributionInfoList(false);
            StartDelay.Add(new GraphicDistributionInfo(SyvoLia.Baseclasses.DistributionInfo.DistributionEnum.Constant));
        }

        //Special constructor for serialization...
        protected GraphicSlaveLocation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.BackfillRecipient; //We need this when reading productionmodule-dll's otherwise we could be in the wrong object...
            // Only version 1 exists; any other value, or a stream without the gslVer key, makes
            // the load fail.
            int version = info.GetInt32("gslVer");
            switch (version)
            {
                case 1:
                    this.AllowedRockTypeToRecieve[(int)RockTypeEnum.Waste] = false;
                    canRecieveRock = false;
                    MasterLocationID = info.GetInt32("gslML");
                    LocationSpecificType = LocationEnum.Slave;
                    break;
                default:
                    throw new Exception("Not supported version for graphic slave location class!");
            }
        }

        //Function for serialization
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gslVer", 1);
            info.AddValue("gslML", MasterLocationID);
        }

        /// <summary>
        /// Copies only the primary's ID and the base properties; this class holds no activity
        /// cycles of its own.
        /// </summary>
        public override SyvoLia.Baseclasses.BaseLocation CreateSimLocation()
        {
            SyvoLia.Baseclasses.SlaveLocation simLocation = new SyvoLia.Baseclasses.SlaveLocation();
            simLocation.MasterLocationID = this.MasterLocationID;

            SetSimLocationProperties(simLocation);
            this.SimLocation = simLocation;
            return simLocation;
        }

        public override Form GetPropertyWindow(DirtyDelegate dirtyCallback)
        {
            return null;
        }

        /// <summary>
        /// The pairing check runs only when the base check succeeded, and the result is true only
        /// when error is empty.
        /// </summary>
        public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            bool retVal = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
            if (retVal)
            {
                if (this.MasterLocationID < 0)
                    error = error + string.Format("{0} has no connected location!\n", this.description);
            }
            if (error.Length == 0)
                return true;
            return false;
        }

        public override void CleanUp()
        {
            base.CleanUp();
            if (MasterLocationID >= 0)
            {
                GraphicMasterLocation gmoml = (GraphicMasterLocation)DataStorage.Instance.Layout.FindLocation(MasterLocationID);
                if (gmoml != null)
                {
                    gmoml.SlaveLocationID = -1;
                }
            }
        }
    }
}
