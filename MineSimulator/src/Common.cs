/*
 * Links a master item to a dependent slave and pushes Gantt start times forward, so that no slave
 * starts before its master ends. AddDependentMaster creates the link through the master and moves
 * the new slave's start if needed. It then re-checks every slave of the master, and UpdateGantData
 * recurses into any slave that is itself a master, so one shift cascades down the chain. Only
 * start times are moved; end times are left as they are.
 */
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator
{
    public static class Common
    {
        public static DependentObject AddDependentMaster(LayoutData layout,IDependentMasterData master, IDependentSlaveData slave,
            LinkActionTypeEnum linkActionType, TriggerOnEnum triggerOn,
            DependentObject.LinkTypeEnum linkType,
            int timeFromEvent)
        {
            DependentObject newDependent = master.AddDependentSlave(layout, slave, linkActionType, triggerOn, linkType, timeFromEvent,ModifyDependentEnum.ModifyBoth);

            ItemInfoStatusData masterStatusData = ((IStatusDataObject)master).GetStatusData<ItemInfoStatusData>(); 
            ItemInfoStatusData slaveStatusData = ((IStatusDataObject)slave).GetStatusData<ItemInfoStatusData>();

            //if the start of the slave < end of the master then set the slave start to the end of the master
            if (masterStatusData.GantEnd > slaveStatusData.GantStart)
            {
                slaveStatusData.GantStart = masterStatusData.GantEnd;

                // Only a master has slaves of its own to cascade to; for example, a slave starting
                // at 08:00 under a master ending at 10:00 is moved to 10:00, and its own slaves
                // are then checked against its end.
                if (slave is IDependentMasterData)
                {
                    UpdateGantData(layout, (IDependentMasterData)slave);
                }
            }

            //update all the gant data for slaves of the master
            UpdateGantData(layout, master);
            
            return newDependent;
        }

        /// <summary>
        /// Does nothing when the master has no slave list.
        /// </summary>
        private static void UpdateGantData(LayoutData layout,IDependentMasterData master)
        {
            if (master.DependentSlaves != null)
            {
                ItemInfoStatusData masterStatusData = ((IStatusDataObject)master).GetStatusData<ItemInfoStatusData>();
                ObjectDependencyStatus dependantStuff = null; 

                for (int i = 0; i < master.DependentSlaves.Count; i++)
                {
                    // The slave object is reached through the dependency status returned for this
                    // master and slave pair.
                    dependantStuff = master.GetDependencyStatus(layout, master.DependentSlaves[i]);

                    //make sure the dates match .....
                    ItemInfoStatusData slaveStatusData = ((IStatusDataObject)dependantStuff.TheSlave).GetStatusData<ItemInfoStatusData>();

                    // The comparison is strict, so a slave that starts exactly at the master's end
                    // is left alone and does not trigger recursion.
                    if (slaveStatusData.GantStart < masterStatusData.GantEnd)
                    {
                        slaveStatusData.GantStart = masterStatusData.GantEnd;

                        if (dependantStuff.TheSlave is IDependentMasterData)
                        {
                            UpdateGantData(layout,(IDependentMasterData)dependantStuff.TheSlave);
                        }
                    }
                }
            }
        }
    }
}
