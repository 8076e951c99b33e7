using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// A material as an entry of the materials list, shown by its name; the name writes through to the material.
    /// </summary>
    public class MaterialInformation
    {
        public MaterialInfo Material;

        public MaterialInformation(MaterialInfo material)
        {
            Material = material;
        }

        public string Name
        {
            get { return Material.Name; }
            set { Material.Name = value; }
        }

        public override string ToString()
        {
            return Material.Name;
        }
    }
}
