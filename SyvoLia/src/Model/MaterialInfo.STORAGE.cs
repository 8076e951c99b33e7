using System;

namespace SyvoLia.Baseclasses
{
    public partial class MaterialInfo
    {
        private Guid m_GUID = Guid.NewGuid();
        private string m_Name = "";

        /// <summary>
        /// A new material with the given id; an empty id gives it a new one.
        /// </summary>
        public MaterialInfo(Guid guid, MaterialType type) : this(0, type)
        {
            if (guid != Guid.Empty)
                m_GUID = guid;
        }

        public Guid GUID
        {
            get { return m_GUID; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        public void SetGuid(Guid guid)
        {
            m_GUID = guid;
        }
    }
}
