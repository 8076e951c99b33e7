/*
 * Wraps an optional Shift for display. When a Shift is attached, Name and GUID read through to it,
 * and setting Name renames the Shift. Without one, the locally stored name is used and GUID is
 * Guid.Empty.
 */
using System;
using SyvoLia.Baseclasses;

namespace MineSimulator
{
    public class ShiftScheduleInfo
    {
        public ShiftScheduleInfo(Shift shift, string name)
        {
            this.name = name;
            Shift = shift;
        }

        /// <summary>
        /// Used only while Shift is null; once a Shift is set, the getter ignores this name.
        /// </summary>
        private string name;
        public Shift Shift;

        public override string ToString()
        {
            // Returns Name, so anything that shows the object as text shows the current name.
            return Name;
        }

        public Guid GUID
        {
            get
            {
                if (Shift != null)
                    return Shift.GUID;
                return Guid.Empty;
            }
        }

        public string Name
        {
            get
            {
                if (Shift != null)
                    return Shift.Name;
                return name;
            }
            set
            {
                if (Shift != null)
                    Shift.Name = value;
                else
                    name = value;
            }
        }
    }
}
