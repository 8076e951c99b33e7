/*
 * Adapts a FaceProfile for display in lookup-window lists. Name, GUID and Active read and write
 * straight through to the wrapped profile. The checkbox and bold flag live only in this wrapper.
 */
using System;
using System.Collections.Generic;

using SyvoLia.Baseclasses;

namespace MineSimulator
{
    /// <summary>
    /// List items added to the lookup windows are of this type
    /// </summary>
    public class FaceProfileInfo : Dialog_boxes.IListItem
    {
        /// <summary>
        /// Must be non-null before ToString, Name, GUID or Active are used, since each dereferences
        /// it.
        /// </summary>
        public FaceProfile Face;
        private System.Windows.Forms.CheckBox chactive;
        public bool bold;

        public FaceProfileInfo(FaceProfile fp)
        {
            Face = fp;
        }

        public override string ToString()
        {
            return Face.Name;
        }

        public string Name
        {
            get { return Face.Name; }
            // Renames the wrapped profile itself, so any other holder of the same profile sees the
            // change.
            set { Face.Name = value; }
        }

        public Guid GUID
        {
            get { return Face.GUID; }
        }

        public bool Active
        {
            get { return Face.Active; }
            set { Face.Active = value; }
        }

        public System.Windows.Forms.CheckBox chActive
        {
            get
            {
                return this.chactive;
            }
            set
            {
                this.chactive = value;
            }
        }

        public bool Bold
        {
            get
            {
                return this.bold;
            }
            set
            {
                this.bold = value;
            }
        }


        public System.Drawing.Color TextColor
        {
            // Always the system window-text colour, whatever Active or Bold hold.
            get { return System.Drawing.SystemColors.WindowText; }
        }
    }
}
