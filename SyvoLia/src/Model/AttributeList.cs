using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A user-defined layout attribute: its identity, name, kind and the colour given to each of its values.
    /// </summary>
    [Serializable]
    public partial class AttributeDefinition
    {
        public enum LayoutAttributeTypeEnum { ATTR }

        public Guid GUID;
        public string Name;
        public LayoutAttributeTypeEnum LayoutAttributeType;
        /// <summary>
        /// ARGB colour per attribute value; null when no colour is set.
        /// </summary>
        public Dictionary<string, int> AttributeColours;

        public AttributeDefinition(Guid guid, string name)
            : this(guid, name, LayoutAttributeTypeEnum.ATTR)
        {
        }

        /// <summary>
        /// A new definition; an empty guid gives it a new one.
        /// </summary>
        public AttributeDefinition(Guid guid, string name, LayoutAttributeTypeEnum type)
        {
            GUID = guid == Guid.Empty ? Guid.NewGuid() : guid;
            Name = name;
            LayoutAttributeType = type;
        }

        public void SetAttributeColour(string value, int argb)
        {
            if (AttributeColours == null)
                AttributeColours = new Dictionary<string, int>();
            AttributeColours[value] = argb;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    [Serializable]
    public class AttributeList : List<AttributeDefinition>
    {
        public AttributeDefinition Find(Guid guid)
        {
            return Find(a => a.GUID == guid);
        }
    }
}
