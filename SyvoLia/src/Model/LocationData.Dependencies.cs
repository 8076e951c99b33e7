/*
 * Lets a location act as both master and slave in the dependency links. It keeps one list for each
 * role and exposes the lists through explicit interface members. All list work is handed to
 * LayoutData's static helpers. The add methods pass the matching field by reference, so the helper
 * may replace it.
 */
using System;

namespace SyvoLia.Baseclasses
{
    public partial class LocationData : IDependentObjectData
    {
        /// <summary>
        /// The objects this location depends on; null when none.
        /// </summary>
        public DependentObjectList DependentMasters;
        /// <summary>
        /// The objects that depend on this location; null when none.
        /// </summary>
        public DependentObjectList DependentSlaves;

        /// <summary>
        /// Explicit implementations map the interface members onto the public ID and list fields,
        /// adding no public members of the same names.
        /// </summary>
        Guid IDependentObject.ID { get { return ID; } }

        DependentObjectList IDependentSlaveData.DependentMasters { get { return DependentMasters; } }

        DependentObjectList IDependentMasterData.DependentSlaves { get { return DependentSlaves; } }

        public ObjectDependencyStatus GetDependencyStatus(LayoutData layout, DependentObject dependent)
        {
            return layout.GetDependencyStatus(dependent);
        }

        public void RemoveAllDependentObjects(LayoutData layout, ObjectTypeEnum objectType, TypeEnum typeToRemove)
        {
            // Any objectType other than DependentMaster selects the slave list.
            LayoutData.RemoveDependents(objectType == ObjectTypeEnum.DependentMaster ? DependentMasters : DependentSlaves, typeToRemove);
        }

        public void AddDependentMaster(LayoutData layout, IDependentMasterData master, LinkActionTypeEnum linkAction, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, ModifyDependentEnum modify)
        {
            LayoutData.AddDependent(ref DependentMasters, master, linkAction, triggerOn, linkType, timeFromEvent);
        }

        public DependentObject AddDependentSlave(LayoutData layout, IDependentSlaveData slave, LinkActionTypeEnum linkAction, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, ModifyDependentEnum modify)
        {
            // Returns the link the helper made, which the master variant above discards.
            return LayoutData.AddDependent(ref DependentSlaves, slave, linkAction, triggerOn, linkType, timeFromEvent);
        }
    }
}
