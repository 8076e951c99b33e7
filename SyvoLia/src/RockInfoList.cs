/*
 * A list of rock entries with two lookups, by rock type and by rock profile; each returns the
 * first match, or the type's default when nothing matches.
 */
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class RockInfoList : List<RockInfo>
    {
        public RockInfo FindRock(RockTypeEnum rockType)
        {
            return base.Find(r => r.RockType == rockType);
        }


        public RockInfo FindRock(RockProfile rp)
        {
            return base.Find(r => r.EqualsTo(rp));
        }
    }
}
