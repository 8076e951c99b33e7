using System;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class SectionData : Section
    {
    }
}
