namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A layout object (section or location) that others can be made to depend on.
    /// </summary>
    public interface IDependentMasterData
    {
        DependentObjectList DependentSlaves { get; }
        DependentObject AddDependentSlave(LayoutData layout, IDependentSlaveData slave, LinkActionTypeEnum linkAction, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, ModifyDependentEnum modify);
        ObjectDependencyStatus GetDependencyStatus(LayoutData layout, DependentObject dependent);
    }

    /// <summary>
    /// A layout object (section or location) that can depend on others.
    /// </summary>
    public interface IDependentSlaveData
    {
        DependentObjectList DependentMasters { get; }
        ObjectDependencyStatus GetDependencyStatus(LayoutData layout, DependentObject dependent);
    }

    /// <summary>
    /// Both ends of one dependency, found in the layout; an end no longer in the layout is null.
    /// </summary>
    public class ObjectDependencyStatus
    {
        public IDependentMasterData TheMaster;
        public IDependentSlaveData TheSlave;
    }
}
