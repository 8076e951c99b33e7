using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class MaterialList
    {
        /// <summary>
        /// The materials of the given type, in list order.
        /// </summary>
        public List<MaterialInfo> FindMaterial(MaterialInfo.MaterialType type)
        {
            return FindAll(m => m.Type == type);
        }
    }
}
