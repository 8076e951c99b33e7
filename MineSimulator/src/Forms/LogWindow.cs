/*
 * Shows a LogList in a resizable, read-only tool window grid. FillEvents rebinds the grid to a
 * list on each call, and the owner-draw handler colors each row by the text in column 1: orange
 * for "Warning", red for "Error".
 */
#pragma warning disable
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using C1.Win.C1FlexGrid;


using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
	public class LogWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created in InitializeComponent with DrawMode set to OwnerDraw, so every cell paint goes
		/// through netFlexGridLogEntries_OwnerDrawCell.
		/// </summary>
		NETFlexGrid.NETFlexGrid netFlexGridLogEntries;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LogWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Fills the events.
		/// </summary>
		/// <param name="list">The list.</param>
		public void FillEvents(LogList list)
		{
            netFlexGridLogEntries.SuspendLayout();

			netFlexGridLogEntries.Clear();

			// A null list skips binding, but the first column is still captioned "Time".
			if (list != null)
			{
				netFlexGridLogEntries.SetDataBinding(list, "");
			}

            // Set after binding, on every call.
            netFlexGridLogEntries.Cols[0].Caption = "Time";

            netFlexGridLogEntries.ResumeLayout();

		}

        /// <summary>
        /// Netflexgridlogentries the owner draw cell.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="C1.Win.C1FlexGrid.OwnerDrawCellEventArgs"/> instance containing the event data.</param>
        private void netFlexGridLogEntries_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            int Col = e.Col;

            switch ( Col )
            {
                case 1:

                    // The color goes on the whole row's style, not just this cell. Any other text
                    // leaves the row's existing style unchanged.
                    if (e.Text == "Warning")
                    {
                        ((NETFlexGrid.NETFlexGrid)sender).Rows[e.Row].StyleNew.BackColor = Color.Orange;
                    }
                    else if (e.Text == "Error")
                    {
                        ((NETFlexGrid.NETFlexGrid)sender).Rows[e.Row].StyleNew.BackColor = Color.Red;
                    }


                    ((NETFlexGrid.NETFlexGrid)sender).Rows[e.Row].Invalidate();

                    break;
            }

            // Runs for every cell in every column, so each one is drawn with default rendering
            // after any row tint is applied.
            e.DrawCell();
        }

		


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogWindow));
			this.netFlexGridLogEntries = new NETFlexGrid.NETFlexGrid();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridLogEntries)).BeginInit();
			this.SuspendLayout();
			// 
			// netFlexGridLogEntries
			// 
			this.netFlexGridLogEntries.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridLogEntries.AllowEditing = false;
			this.netFlexGridLogEntries.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridLogEntries.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridLogEntries.AutoAdjustSize = false;
			this.netFlexGridLogEntries.AutoClipboard = true;
			this.netFlexGridLogEntries.AutoGenerateColumns = false;
			this.netFlexGridLogEntries.ColumnInfo = resources.GetString("netFlexGridLogEntries.ColumnInfo");
			this.netFlexGridLogEntries.Dock = System.Windows.Forms.DockStyle.Fill;
			this.netFlexGridLogEntries.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.netFlexGridLogEntries.EnableContextMenu = true;
			this.netFlexGridLogEntries.ExtendLastCol = true;
			this.netFlexGridLogEntries.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.netFlexGridLogEntries.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridLogEntries.Location = new System.Drawing.Point(0, 0);
			this.netFlexGridLogEntries.Name = "netFlexGridLogEntries";
			this.netFlexGridLogEntries.Rows.Count = 1;
			this.netFlexGridLogEntries.Rows.DefaultSize = 20;
			this.netFlexGridLogEntries.Size = new System.Drawing.Size(867, 262);
			this.netFlexGridLogEntries.StyleInfo = resources.GetString("netFlexGridLogEntries.StyleInfo");
			this.netFlexGridLogEntries.TabIndex = 2;
			this.netFlexGridLogEntries.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridLogEntries_OwnerDrawCell);
			// 
			// LogWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(867, 262);
			this.Controls.Add(this.netFlexGridLogEntries);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "LogWindow";
			this.Text = "LogWindow";
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridLogEntries)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
