/*
 * Shows every field from a full list that is not in a list of placed fields as a stack of buttons
 * in a small tool window, and lets those fields be dragged out and dropped back in. LoadData
 * rebuilds the buttons from AllFields minus PlacedFields and sizes the window to fit them.
 * RemoveField takes a single button away and records its field as placed. Dragging a button sends
 * a FieldDragInfo, and a drop onto the window is accepted only when that object's
 * FromSelectorWindow is false; the field then leaves the placed list, the buttons are rebuilt and
 * the drop's callback runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator
{
    public class FieldSelector : System.Windows.Forms.Form
    {
        private List<FieldInfo> AllFields;
        /// <summary>
        /// Holds the caller's list object, not a copy, so RemoveField's additions and
        /// DragDropFunction's removals are seen by whoever passed it in.
        /// </summary>
        private List<FieldInfo> PlacedFields;
        protected GeneralSettings Settings;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Point.Empty means no button is held down; field_MouseMove starts a drag only while this
        /// holds a press position in screen coordinates.
        /// </summary>
        private Point MouseClickPos = Point.Empty;

        public FieldSelector(List<FieldInfo> allFields, List<FieldInfo> takenFields, GeneralSettings settings)
        {

            this.InitializeComponent();

            this.Settings = settings;
            this.AllFields = allFields;
            this.PlacedFields = takenFields;
            this.LoadData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Matches by reference, since FieldInfo does not overload ==, and stops at the first
        /// matching button; a field with no button changes nothing.
        /// </summary>
        public void RemoveField(FieldInfo field)
        {
            foreach (Control c in this.Controls)
            {
                if ((FieldInfo)c.Tag == field)
                {
                    this.Controls.Remove(c);
                    if (this.PlacedFields == null)
                    {
                        this.PlacedFields = new List<FieldInfo>();
                    }
                    PlacedFields.Add((FieldInfo)c.Tag);
                    // Shrinks by one button, so five 18-pixel buttons (90) become 72; the 20-pixel
                    // minimum that LoadData applies is not used here.
                    this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - c.Height);
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole button list, so it must run again whenever PlacedFields changes
        /// outside RemoveField.
        /// </summary>
        private void LoadData()
        {
            Button b = null;
            int pos = 0;
            List<FieldInfo> lstFields = new List<FieldInfo>();

            // Clearing first keeps a rebuild from stacking duplicate buttons.
            this.Controls.Clear();

            if (this.PlacedFields == null)
            {
                // With no placed list, every field is shown and lstFields is AllFields itself.
                lstFields = this.AllFields;
            }
            else
            {
                for (int i = 0; i < this.AllFields.Count; i++)
                {
                    if (!this.PlacedFields.Contains(this.AllFields[i]))
                    {
                        lstFields.Add(this.AllFields[i]);
                    }
                }
            }

            for (int i = 0; i < lstFields.Count; i++)
            {
                b = new Button();
                b.Text = lstFields[i].DisplayName;
                b.Location = new Point(0, pos);
                b.Width = ClientSize.Width;
                b.Height = 18;
                // Docking overrides Location, so pos only adds up the total height.
                b.Dock = DockStyle.Top;
                b.AllowDrop = true;
                b.Tag = lstFields[i];
                Controls.Add(b);
                b.MouseDown += new MouseEventHandler(field_MouseDown);
                b.MouseMove += new MouseEventHandler(field_MouseMove);
                b.MouseUp += new MouseEventHandler(field_MouseUp);
                b.DragEnter += new DragEventHandler(FieldSelector_DragEnter);
                b.DragDrop += new DragEventHandler(FieldSelector_DragDrop);
                pos += b.Height;
            }

            // pos is count times 18, e.g. three fields give 54; with no fields the window keeps 20
            // pixels instead of collapsing.
            if (pos == 0)
            {
                this.ClientSize = new System.Drawing.Size(ClientSize.Width, 20);
            }
            else
            {
                this.ClientSize = new System.Drawing.Size(ClientSize.Width, pos);
            }
        }

        /// <summary>
        /// Drags started in this window leave FromSelectorWindow at its default true, so its own
        /// buttons cannot be dropped back onto it.
        /// </summary>
        private void DragEnterFunction(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(FieldDragInfo)))
            {
                FieldDragInfo fdi = (FieldDragInfo)e.Data.GetData(typeof(FieldDragInfo));
                if (!fdi.FromSelectorWindow)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void DragDropFunction(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(FieldDragInfo)))
            {
                FieldDragInfo fdi = (FieldDragInfo)e.Data.GetData(typeof(FieldDragInfo));
                if (!fdi.FromSelectorWindow)
                {
                    // Needs PlacedFields to be non-null; removing the field makes the rebuild
                    // below show its button again before the callback runs.
                    this.PlacedFields.Remove(fdi.Field);
                    this.LoadData();
                    if (fdi.Callback != null)
                    {
                        fdi.Callback(fdi);
                    }
                }
            }
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldSelector));
            this.SuspendLayout();
            // 
            // FieldSelector
            // 
            this.AllowDrop = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(216, 266);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FieldSelector";
            this.ShowInTaskbar = false;
            this.Text = "FieldSelector";
            this.TopMost = true;
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FieldSelector_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FieldSelector_DragEnter);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Wired to the form and to each button, because the docked buttons fill the client area
        /// and would otherwise catch the drop.
        /// </summary>
        private void FieldSelector_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            this.DragEnterFunction(e);
        }



        private void FieldSelector_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            this.DragDropFunction(e);
        }

        private void field_MouseDown(object sender, MouseEventArgs e)
        {
            // Stored in screen coordinates, matching what field_MouseMove compares against.
            this.MouseClickPos = Control.MousePosition;
        }

        private void field_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.MouseClickPos != Point.Empty)
            {
                // If the mouse moves outside the rectangle, start the drag.
                Rectangle dragBoxFromMouseDown = new Rectangle(MouseClickPos, new Size(1, 1));
                // Grows the 1 by 1 box by half the system drag size on each side; with a 4 by 4
                // drag size it becomes a 5 by 5 box centred on the press.
                dragBoxFromMouseDown = Rectangle.Inflate(dragBoxFromMouseDown,
                   SystemInformation.DragSize.Width / 2,
                   SystemInformation.DragSize.Height / 2);
                if (!dragBoxFromMouseDown.Contains(Control.MousePosition))
                {
                    //Start drag-and-drop operation.
                    Button control = (Button)sender;
                    FieldInfo field = (FieldInfo)control.Tag;
                    FieldDragInfo fdi = new FieldDragInfo();
                    fdi.Field = field;
                    // Callback stays null and FromSelectorWindow stays true for drags that start
                    // here.
                    fdi.FieldIndex = -1;

                    // DoDragDrop returns only when the drop ends; MouseClickPos is cleared only by
                    // field_MouseUp.
                    control.DoDragDrop(fdi, DragDropEffects.Move);

                }

            }
        }

        private void field_MouseUp(object sender, MouseEventArgs e)
        {
            this.MouseClickPos = Point.Empty;
        }
    }

    /// <summary>
    /// Drag payload; any receiver that wants its items accepted by the selector must set
    /// FromSelectorWindow to false, and the selector calls Callback after handling the drop.
    /// </summary>
    public class FieldDragInfo
    {
        public delegate void CallbackDelegate(FieldDragInfo fdi);

        public FieldInfo Field;
        public int FieldIndex;
        public CallbackDelegate Callback;
        public bool FromSelectorWindow = true;
    }

    public class FieldInfo
    {
        private string displayName;
        public string FieldName = "";
        public Type DataType;
        public FieldTypeEnum FieldType;
        public Guid FieldTypeID = Guid.Empty;
        protected GeneralSettings Settings;

        public FieldInfo(string name, string displayName, FieldTypeEnum fieldType, Type type, GeneralSettings settings)
        {
            this.FieldName = name;
            this.displayName = displayName;
            this.DataType = type;
            this.FieldType = fieldType;
            this.Settings = settings;
        }

        public FieldInfo(string name, string displayName, FieldTypeEnum fieldType, Type type, Guid fieldTypeID, GeneralSettings settings)
        {
            this.FieldName = name;
            this.displayName = displayName;
            this.DataType = type;
            this.FieldType = fieldType;
            this.Settings = settings;
            this.FieldTypeID = fieldTypeID;
        }


        /// <summary>
        /// For Distance2 and SmallCoordinate, the stored name is a format string, so "Depth ({0})"
        /// with unit "m" becomes "Depth (m)"; those types need Settings to be non-null.
        /// </summary>
        public string DisplayName
        {
            get
            {
                switch (FieldType)
                {
                    case FieldTypeEnum.Distance2:
                    case FieldTypeEnum.SmallCoordinate:
                        return string.Format(this.displayName, Settings.SmallDistanceUnitString);
                    default:
                        return this.displayName;
                }

            }
        }

        public override string ToString()
        {
            // Lets list controls that call ToString show the formatted name.
            return this.DisplayName;
        }

        /// <summary>
        /// Integer, SmallCoordinate and Stdev fields are read-only; every other type may be edited.
        /// </summary>
        public bool AllowEditing
        {
            get
            {
                switch (FieldType)
                {
                    case FieldTypeEnum.Integer:
                    case FieldTypeEnum.SmallCoordinate:
                    case FieldTypeEnum.Stdev:
                        return false;
                    default:
                        return true;
                }
            }
        }
    }
}
