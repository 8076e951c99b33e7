/*
 * Shared base for vehicle property pages, providing a host whose Vehicles list pages read and
 * write, a dirty flag, and change tracking through each control's Tag. On the Load event OnLoaded
 * sets LoadComplete and calls PrintData. Subclasses fill controls with EnableEvents off and then
 * call ResetTAG, so ControlValueChanged, raised by user edits, tags changed controls with 1.
 * SaveData overrides call the base first to clear dirty, then save tagged controls. BeginUpdate
 * and EndUpdate keep a nesting count of directed updates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using C1.Win.C1Command;
using C1.Win.C1Chart;
using C1.Win.C1SuperTooltip;

using SyvoLia.Baseclasses;

namespace MineSimulator.Vehicle_Property_controls
{
	/// <summary>
	/// Summary description for VehiclePropertyPageBaseControl.
	/// </summary>
	public class VehiclePropertyPageBaseControl : System.Windows.Forms.UserControl
	{
		public enum PageTypeEnum
		{
			General = 0,
			ActivityTimes = 1,
			ActivityTimesProduction = 2,
			Advanced = 3,
			Special = 4,
			VehicleSpecific = 5
		};

		public string TabName = "Tab";

		public PageTypeEnum PageType;

		//--- synchronization ---
		public IVehiclePropertyControl HostControl;

		/// <summary>
		/// Nesting depth of BeginUpdate calls not yet matched by EndUpdate.
		/// </summary>
		int _lockCount;
		protected bool updateInProgress;
		protected bool dirty;
		protected bool LoadComplete;
		protected bool EnableEvents;

		private System.ComponentModel.IContainer components;
		protected C1.Win.C1SuperTooltip.C1SuperTooltip c1SuperTooltip1;

		public VehiclePropertyPageBaseControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
		}

		public VehiclePropertyPageBaseControl(string tabName)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			TabName = tabName;
		}

		public void LoadData()
		{
			// Before the Load event this does nothing; OnLoaded prints the data later.
			if(LoadComplete)
			{
				PrintData();
			}
		}

		public virtual void SaveData()
		{
			dirty = false;
		}

		public virtual bool Verify(out string error)
		{
			// The default accepts every page with an empty error.
			error = "";
			return true;
		}

		public virtual void PrintData()
		{
		}


		public virtual void Clear()
		{
		}

		public virtual void ShiftListChanged(ShiftList list)
		{

		}

		//--- synchronization -----------------------------------------------

		//
		// Invoked to signal the beginning of a directed update.
		//
		public virtual void BeginUpdate()
		{
			// Only the outermost call sets the flag. For example, two BeginUpdate calls give a
			// count of 2; the first EndUpdate leaves it at 1 with the flag still set.
			if(Interlocked.Increment(ref _lockCount) == 1)
			{
				updateInProgress = true;
			}
		}

		//
		// Invoked to signal the end of a directed update.
		//
		public virtual void EndUpdate()
		{
			// When the count returns to 0, the flag is cleared and the page and its children are
			// repainted.
			if(Interlocked.Decrement(ref _lockCount) == 0)
			{
				updateInProgress = false;
				this.Invalidate(true);
			}
		}

		//--- /synchronization ----------------------------------------------

		protected void ResetBackgroundColor(Control.ControlCollection ctr)
		{
			if(ctr==null)
			{
				// Null starts the walk at the page's own controls.
				ctr = this.Controls;
			}
			foreach(Control c in ctr)
			{
				// Labels and AllowedActivitiesControl keep their colours.
				if(c is Label || c is MineSimulator.Controls.AllowedActivitiesControl){ continue;}
				// Leaf controls and AutonomousControl are reset as a whole; other containers are
				// walked recursively.
				if(c is MineSimulator.Controls.AutonomousControl || c.Controls.Count==0)
				{
					if(c is C1.Win.C1Input.C1NumericEdit)
					{
						((C1.Win.C1Input.C1NumericEdit)c).BackColor = System.Drawing.Color.Empty;
					}
					else
					{
						c.BackColor = System.Drawing.Color.Empty;
					}
				}
				else
				{
					this.ResetBackgroundColor(c.Controls);
				}
			}
		}

		protected void ResetTAG(Control.ControlCollection ctr)
		{
			foreach(Control c in ctr)
			{
				// DistributionControl is treated as a leaf but keeps its Tag.
				if(c is MineSimulator.Controls.DistributionControl
					|| c is MineSimulator.Controls.AllowedActivitiesControl
					|| c is MineSimulator.Controls.AutonomousControl
					|| c.Controls.Count==0)
				{
					if(!(c is  MineSimulator.Controls.DistributionControl))
					{
						c.Tag = null;
					}
				}
				else
				{
					this.ResetTAG(c.Controls);
				}
			}
		}

		public virtual bool Dirty
		{
			get
			{
				return dirty;
			}
		}





		protected virtual void OnLoaded(object sender, EventArgs e)
		{
			this.LoadComplete = true;
			// Subclass PrintData methods index HostControl.Vehicles, so printing waits until a
			// host and its list exist.
			if(HostControl!=null && HostControl.Vehicles!=null)
			{
				this.PrintData();
			}
		}

		protected void ControlValueChanged(object sender, System.EventArgs e)
		{
			// When EnableEvents is false, the control values should not be
			// changed.
			if(this.EnableEvents)
			{
				((Control)sender).Tag = 1;
				dirty = true;
			}
		}


		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.c1SuperTooltip1 = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
			this.SuspendLayout();
			// 
			// c1SuperTooltip1
			// 
			this.c1SuperTooltip1.Font = new System.Drawing.Font("Tahoma", 8F);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "VehiclePropertyPageBaseControl";
			this.Load += new System.EventHandler(this.OnLoaded);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
