using System;
using System.Windows.Forms;
using System.Drawing;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// Presentation class for a FaceProfile combobox entry
    /// </summary>
    public class FaceProfileInfo:MineSimulator.Dialog_boxes.IListItem
    {
        public FaceProfile Face;
		private CheckBox chactive;
		/// <summary>
		/// Public field backing Bold, so writes to either are the same.
		/// </summary>
		public bool bold;
        
        /// <summary>
        /// Create the FaceProfile information object
        /// </summary>
        /// <param name="fp">The FaceProfile object</param>
        public FaceProfileInfo(FaceProfile fp)
        {
            Face = fp;
        }

        /// <summary>
        /// Render this object to a string
        /// </summary>
        /// <returns>The name of the face profile</returns>
        public override string ToString()
        {
            // A null Face makes this throw, and so do Name, GUID and Active, since the constructor
            // stores fp unchecked.
            return Face.Name;
        }

		#region IListItem Members

        /// <summary>
        /// Name of the face profile
        /// </summary>
		public string Name
		{
			get
			{
				return Face.Name;
			}
			set
			{
				// Renaming writes through to the shared FaceProfile, so every holder of that
				// profile sees the new name and ToString follows it.
				Face.Name = value;
			}
		}

        /// <summary>
        /// GUID of the face profile
        /// </summary>
		public Guid GUID
		{
			get
			{
				return Face.GUID;
			}
		}

        /// <summary>
        /// Active flag
        /// </summary>
		public bool Active
		{
			get
			{
				return Face.Active;
			}
			set
			{
				Face.Active = value;
			}
		}

        /// <summary>
        /// Checkbox flag
        /// </summary>
		public CheckBox chActive
		{
			get
			{
				return chactive;
			}
			set
			{
				// The checkbox is only stored here; ticking it does not change Active, which the
				// caller must sync itself.
				chactive = value;
			}
		}

        /// <summary>
        /// Bold flag
        /// </summary>
		public bool Bold
		{
			get
			{
				return bold;
			}
			set
			{
				bold = value;
			}
		}

        /// <summary>
        /// Text colour
        /// </summary>
		public Color TextColor
		{
			get
			{
				// Always the system window text colour, whatever Bold or Active hold.
				return SystemColors.WindowText;
			}
		}

		#endregion
	}
}
