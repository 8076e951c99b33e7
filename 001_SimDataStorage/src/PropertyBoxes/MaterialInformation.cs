using System;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// A material as an entry of the section boxes' material lists, shown by its name; the entry
    /// without a material (the "none" choice) has ID -1.
    /// </summary>
    public class MaterialInformation
    {
        public GraphicMaterialInfo Material;

        public MaterialInformation(GraphicMaterialInfo material)
        {
            Material = material;
        }

        public int ID
        {
            get { return Material == null ? -1 : Material.ID; }
        }

        public Guid GUID
        {
            get { return Material == null ? Guid.Empty : Material.GUID; }
        }

        public override string ToString()
        {
            return Material == null ? "None" : Material.Name;
        }
    }
}
