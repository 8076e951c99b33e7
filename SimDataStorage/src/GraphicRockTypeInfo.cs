/*
 * Pairs a rock type with an optional rock profile GUID, looking the type up from the stored rock
 * profiles when a GUID is given.
 */
using System;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicRockTypeInfo
    {
        public Guid RockTypeGUID = Guid.Empty;
        public RockTypeEnum RockType = RockTypeEnum.Other;
        public bool Unlimited = false;

        public GraphicRockTypeInfo(Guid rockGUID)
        {
            this.RockTypeGUID = rockGUID;
            // With Guid.Empty no profile lookup happens and RockType stays Other.
            if (rockGUID != Guid.Empty)
                this.RockType = DataStorage.Instance.DefinedRockProfiles.FindProfile(rockGUID).Rocktype;
        }

        public GraphicRockTypeInfo(RockTypeEnum rockType)
        {
            this.RockType = rockType;
        }
    }
}
