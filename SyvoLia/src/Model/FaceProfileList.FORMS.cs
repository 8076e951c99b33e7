using System;

namespace SyvoLia.Baseclasses
{
    public partial class FaceProfileList
    {
        /// <summary>
        /// The profile new sections get, Guid.Empty for none.
        /// </summary>
        public Guid UseAsDefaultGUID = Guid.Empty;
    }

    public partial class RockProfileList
    {
        /// <summary>
        /// The rock properties new sections get, Guid.Empty for none.
        /// </summary>
        public Guid UseAsDefaultGUID = Guid.Empty;
    }
}
