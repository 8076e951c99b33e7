namespace SyvoLia.Baseclasses
{
    public partial class DependentObject
    {
        /// <summary>
        /// A link, made on a dependency page, to the object with this scene id, enabling it with the given link action.
        /// </summary>
        public DependentObject(int dependentID, bool typeIsSection, LinkActionTypeEnum linkAction, LinkTypeEnum linkType, int timeFromEvent)
            : this(dependentID, typeIsSection, TriggerTypeEnum.EnableObject, linkType, timeFromEvent, null)
        {
            this.LinkAction = linkAction;
        }
    }
}
