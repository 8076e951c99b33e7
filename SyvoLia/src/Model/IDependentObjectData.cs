namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A layout object (section or location) on a dependency list page: it can be a master and a slave.
    /// </summary>
    public interface IDependentObjectData : IDependentObject, IDependentMasterData, IDependentSlaveData
    {
        new ObjectDependencyStatus GetDependencyStatus(LayoutData layout, DependentObject dependent);
        void RemoveAllDependentObjects(LayoutData layout, ObjectTypeEnum objectType, TypeEnum typeToRemove);
        void AddDependentMaster(LayoutData layout, IDependentMasterData master, LinkActionTypeEnum linkAction, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, ModifyDependentEnum modify);
    }
}
