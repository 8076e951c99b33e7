/*
 * Declares the master side of a dependency link: a master adds and removes slave graphics and
 * exposes its slave list, an ID, a GANT end value and a link to an item node.
 */
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public interface IDependentMasterGraphic
    {
        DependentObject AddDependentSlave(IDependentSlaveGraphic slave, TriggerTypeEnum depType, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, SyvoLia.Baseclasses.ModifyDependentEnum addInfo);
        void RemoveDependentSlave(IDependentSlaveGraphic slave);
        DependentObjectList DependentSlaves { get; }
        int ID { get; }
        int GANTEnd { get; }
        ItemInfoNode ItemLink { get; set; }
        string description { get; }
    }
}
