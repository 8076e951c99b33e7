/*
 * A ListBox that paints its own rows, drawing a checkbox and the name of each IListItem, and lets
 * a click in the checkbox column flip the item's Active flag. MouseDown stores the press point,
 * and MouseUp checks the release point against it before toggling, repainting and raising
 * CheckedChangedEvent. Rows that are not IListItem are drawn as plain ToString text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace MineSimulator.Dialog_boxes
{
	public class OwnerDrawListBox : ListBox
	{
		public delegate void EventDelegate(object sender, EventArgs e);
		private EventDelegate ik;
		/// <summary>
		/// Handlers are combined into ik, which MouseUp invokes with the selected item as sender.
		/// </summary>
		public event EventDelegate CheckedChangedEvent
		{
			add
			{
				ik = (EventDelegate) System.Delegate.Combine(ik, value);
			}

			remove
			{
				ik = (EventDelegate) System.Delegate.Remove(ik, value);
			}
		}
		private Point mouseClick = Point.Empty;
		private System.ComponentModel.Container components = null;
		private bool showCheckboxes = true;
		
		public OwnerDrawListBox()
		{
			InitializeComponent();
			AllowCheckChange = true;
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		public bool AllowCheckChange
		{
			get;
			set;
		}

		private void OwnerDrawListBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			Font boldFont = new Font(e.Font.FontFamily, e.Font.SizeInPoints, e.Font.Style | System.Drawing.FontStyle.Bold);
			e.DrawBackground();
			e.DrawFocusRectangle();
			IListItem o;
			Rectangle r = e.Bounds;
			if(e.Index >= this.Items.Count)
				return;

			SolidBrush drawBrush = new SolidBrush(e.ForeColor);
			try
			{
				o = (IListItem) this.Items[e.Index];
				// WindowText means the item keeps the default color, so e.ForeColor is used and
				// still follows the selected-row text color.
				if (o.TextColor != SystemColors.WindowText)
					drawBrush.Color = o.TextColor;
				if(showCheckboxes)
					ControlPaint.DrawCheckBox(e.Graphics, r.Left, r.Top,12, 12,
						((o.Active) ? ButtonState.Checked : ButtonState.Normal));
				// The name is shifted 12 pixels right to clear the checkbox, even when checkboxes
				// are hidden.
				if (o.Bold)
					e.Graphics.DrawString(o.Name, boldFont, drawBrush,r.Left+12,r.Top);
				else
					e.Graphics.DrawString(o.Name, e.Font, drawBrush,r.Left+12,r.Top);
			}
			catch
			{
				// Reached when the item is not an IListItem, or when the index is -1, which passes
				// the early return and makes the indexer throw; -1 draws the control's Text
				// instead.
				if(e.Index != -1)
					e.Graphics.DrawString(this.Items[e.Index].ToString(), 
						e.Font, drawBrush, 
						r.Left, r.Top);
				else 
					e.Graphics.DrawString(this.Text, 
						e.Font, drawBrush, 
						r.Left, r.Top);
			}
			finally
			{
				drawBrush.Dispose();
			}
		}
		private void chActive_CheckedChanged(object sender, System.EventArgs e)
		{
			IListItem o = (IListItem) ((CheckBox) sender).Tag;
			o.Active = ((CheckBox) sender).Checked;
		}

		private void OwnerDrawListBox_MouseUp(object sender, MouseEventArgs e)
		{
			if(AllowCheckChange)
			{
				Rectangle r = new Rectangle(e.X-2, e.Y-2, 5, 5);
				// A click counts only if press and release are within 2 pixels and x is inside the
				// 12-pixel checkbox column; e.g. press (5,10), release (6,11) gives a box covering
				// x 4..8, y 9..13, so the item toggles.
				if(r.Contains(mouseClick) && e.X <= 12 && this.SelectedIndex >= 0)
				{
					IListItem o = Items[this.SelectedIndex] as IListItem;
					if(showCheckboxes && o != null)
						o.Active = !o.Active;
					this.Refresh();
					if(ik != null) 
						ik(this.Items[this.SelectedIndex], new EventArgs());
				}
			}
		}

		private void OwnerDrawListBox_MouseDown(object sender, MouseEventArgs e)
		{
			mouseClick.X = e.X;
			mouseClick.Y = e.Y;
		}

		private void InitializeComponent()
		{
			this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OwnerDrawListBox_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OwnerDrawListBox_MouseUp);
			this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OwnerDrawListBox_DrawItem);

		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		public bool ShowCheckboxes
		{
			get
			{
				return showCheckboxes;
			}
			set
			{
				showCheckboxes = value;
			}
		}
	}
}
