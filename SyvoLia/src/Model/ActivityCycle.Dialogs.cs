namespace SyvoLia.Baseclasses
{
    public partial class ActivityCycle
    {
        /// <summary>
        /// Tells apart the copies of one cycle that sections work; -1 for none.
        /// </summary>
        public int UniqueInstanceID = -1;

        public void GenerateNewUniqueInstanceID()
        {
            UniqueInstanceID = SimCore.CUniqueID.Instance.GetID();
        }

        /// <summary>
        /// A deep copy with the same GUID and the given instance id.
        /// </summary>
        public ActivityCycle Clone(int uniqueInstanceID)
        {
            ActivityCycle copy = Clone(GUID);
            copy.UniqueInstanceID = uniqueInstanceID;
            return copy;
        }

        public void SetActiveFaceProfiles(FaceProfileList activeFaceStates)
        {
            foreach (Activity act in Activities)
                act.SetActiveFaceProfiles(activeFaceStates);
        }
    }
}
