/*
 * Declares the slave side of a dependency link: a slave adds and removes master graphics, lists
 * its masters, takes a new length, and answers through CanSlaveHaveMaster whether a given master
 * is acceptable.
 */
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public interface IDependentSlaveGraphic
    {
        DependentObject AddDependentMaster(IDependentMasterGraphic master, TriggerTypeEnum depType, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, SyvoLia.Baseclasses.ModifyDependentEnum addInfo);
        void RemoveDependentMaster(IDependentMasterGraphic master);
        void NewLength(int length);
        int ID { get; }
        DependentObjectList DependentMasters { get; }
        int GANTEnd { get; }
        ItemInfoNode ItemLink { get; set; }
        bool CanSlaveHaveMaster(IDependentMasterGraphic master);
        string description { get; }
    }
}
