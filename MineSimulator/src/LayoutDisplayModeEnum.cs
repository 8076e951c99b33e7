using System;

namespace MineSimulator
{
    /// <summary>
    /// Enum used for layout printing with/without head columns 
    /// </summary>
    [Serializable]
    public enum LayoutDisplayModeEnum
    {
        /// <summary>
        /// Default is 0, the value of an unset field.
        /// </summary>
        Default,
        Headings
    }
}
