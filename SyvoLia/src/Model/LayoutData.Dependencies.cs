using System;

namespace SyvoLia.Baseclasses
{
    public partial class LayoutData
    {
        /// <summary>
        /// The section with the given scene id (as DependentObject.DependentID holds it), or null.
        /// </summary>
        public SectionData FindSection(int sceneID)
        {
            return Sections.Find(s => ((SceneElement)s).ID == sceneID);
        }

        /// <summary>
        /// The location with the given scene id (as DependentObject.DependentID holds it), or null.
        /// </summary>
        public LocationData FindLocation(int sceneID)
        {
            return Locations.Find(l => ((SceneElement)l).ID == sceneID);
        }

        /// <summary>
        /// The scene id a dependency stores for the section or location with this id; -1 when neither is in the layout.
        /// </summary>
        public int FindDependentID(Guid id)
        {
            SceneElement element = (SceneElement)FindSection(id) ?? FindLocation(id);
            return element == null ? -1 : element.ID;
        }

        /// <summary>
        /// The object the dependency points at, as master and as slave; null when it is no longer in the layout.
        /// </summary>
        public ObjectDependencyStatus GetDependencyStatus(DependentObject dependent)
        {
            object target = dependent.ObjectTypeIsSection ? (object)FindSection(dependent.DependentID) : FindLocation(dependent.DependentID);
            return new ObjectDependencyStatus { TheMaster = target as IDependentMasterData, TheSlave = target as IDependentSlaveData };
        }

        /// <summary>
        /// Adds a link to the object to the list (made when null), replacing an earlier link to the same object.
        /// </summary>
        public static DependentObject AddDependent(ref DependentObjectList list, object obj, LinkActionTypeEnum linkAction, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent)
        {
            if (list == null)
                list = new DependentObjectList();
            int id = ((SceneElement)obj).ID;
            list.RemoveAll(d => d.DependentID == id);
            DependentObject dep = new DependentObject(id, obj is SectionData, TriggerTypeEnum.EnableObject, linkType, timeFromEvent, obj);
            dep.LinkAction = linkAction;
            dep.TriggerOn = triggerOn;
            list.Add(dep);
            return dep;
        }

        /// <summary>
        /// Removes the links to sections, to locations or (All) to both from the list.
        /// </summary>
        public static void RemoveDependents(DependentObjectList list, TypeEnum typeToRemove)
        {
            if (list != null)
                list.RemoveAll(d => typeToRemove == TypeEnum.All || d.ObjectTypeIsSection == (typeToRemove == TypeEnum.Section));
        }
    }
}
