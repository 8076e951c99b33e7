/*
 * Shows one rock type's loading and transport alternatives as a title bar with an add button above
 * a stack of alternative rows. The constructor with arguments stores the shared
 * LoadingTransportInfoList, the destinations and the allowed methods. The rows themselves are
 * built only on the first Load event, one for each alternative ltList reports for this rock type.
 * Adding appends a new LoadingTransportInfo to the list and a row, capped at two rows; removing
 * drops a row and renumbers the ones after it. Row dirty events bubble up through Dirty, and
 * SaveData saves only rows marked dirty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.ActivityProperties
{
    public class LoadingTransportRockTypeControl : UserControl
    {
        public event DirtyDelegate DirtyChanged;

        public RockTypeEnum RockType;

        /// <summary>
        /// False until Load; before then Dirty still stores the flag but raises no event.
        /// </summary>
        private bool enableEvents;
        protected ModelDataHolder ModelData;
        LocationData ThisLocation;
        List<LocationData> DestList;
        bool dirty;
        private LoadingTransportInfoList ltList;
        private TransportMethodEnum[] AllowedMethods;
        /// <summary>
        /// Makes the colours and rows get built on the first Load only; later Load events just
        /// reset dirty.
        /// </summary>
        private bool loaded;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Button buttonAddAlternative;
        private System.Windows.Forms.Label labelDestination;
        private System.Windows.Forms.Label labelMethod;
        private System.Windows.Forms.Label labelRockType;

        /// <summary>
        /// Rows in the order they were added; used for the two-row cap and by SaveData.
        /// </summary>
        private List<LoadingTransportAlternativeControl> ltControls = new List<LoadingTransportAlternativeControl>();

        public LoadingTransportRockTypeControl()
        {
            InitializeComponent();
        }

        public LoadingTransportRockTypeControl(ModelDataHolder modelData, LoadingTransportInfoList ltList, List<LocationData> destList, RockTypeEnum rt, TransportMethodEnum[] allowedMethods)
            : this()
        {
            // RockType must be set before Load, since the Load handler uses it to pick colours and
            // to query ltList.
            DestList = destList;
            RockType = rt;
            this.ltList = ltList;
            AllowedMethods = allowedMethods;
            labelRockType.Text = rt.ToString();
            ModelData = modelData;
        }

        /// <summary>
        /// Rows not marked Dirty are skipped. Each failing row adds its message plus a newline, so
        /// two failures "a" and "b" give "a\nb\n".
        /// </summary>
        public bool SaveData(out string error)
        {
            error = null;

            string err;

            foreach (LoadingTransportAlternativeControl ltc in ltControls)
            {
                if (ltc.Dirty && !ltc.SaveData(out err))
                    error = error + err + "\n";
            }

            return string.IsNullOrEmpty(error);
        }


        /// <summary>
        /// Height is set to the new row's Bottom, relying on the newest row, docked Top and brought
        /// to front, being the lowest one in the stack.
        /// </summary>
        public void AddAlternative(LoadingTransportAlternativeControl lta)
        {
            lta.Dock = DockStyle.Top;
            ltControls.Add(lta);
            Controls.Add(lta);
            lta.BringToFront();

            Height = lta.Bottom;
        }

        public void RemoveAlternative(int alternative)
        {
        }

        /// <summary>
        /// Existing rows are removed first; i-- keeps the index on the control that shifted into
        /// the removed slot.
        /// </summary>
        private void CreateTransportAlternativeControls()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i] is LoadingTransportAlternativeControl)
                {
                    ((LoadingTransportAlternativeControl)Controls[i]).DirtyChanged -= lt_DirtyChanged;
                    Controls.RemoveAt(i--);
                }
            }

            ltControls.Clear();

            LoadingTransportAlternativeControl lt;
            LoadingTransportInfo lti;

            // Rows are requested as ltList[i, RockType] for i from 0 up to this count; a count of
            // 0 leaves only the title bar.
            int nrOfAlternatives = ltList.GetAlternatives(RockType);

            if (nrOfAlternatives > 0)
            {
                for (int i = 0; i < nrOfAlternatives; i++)
                {
                    lti = ltList[i, RockType];
                    lt = CreateControlForRockType(lti, DestList);
                    AddAlternative(lt);
                }

            }
        }

        private LoadingTransportAlternativeControl CreateControlForRockType(LoadingTransportInfo ltInfo, List<LocationData> destinations)
        {
            var ltac = new LoadingTransportAlternativeControl(AllowedMethods, ltInfo.Alternative);

            ltac.LoadData(ModelData, ltInfo, destinations);

            // Alternative 0 cannot be deleted; only rows numbered above 0 get AllowDelete. Row
            // colours are lighter shades of the section colour chosen in Load.
            ltac.AllowDelete = ltac.Alternative > 0;

            ltac.RemovedEvent += lt_RemovedEvent;
            ltac.DirtyChanged += lt_DirtyChanged;

            switch (RockType)
            {
                case RockTypeEnum.Waste:
                    ltac.BackColor = Color.LightGreen;
                    break;
                case RockTypeEnum.Ore:
                    ltac.BackColor = Color.LightGray;
                    break;
                case RockTypeEnum.Other:
                    ltac.BackColor = Color.LightYellow;
                    break;
            }

            ltac.Dock = DockStyle.Top;

            return ltac;
        }

        /// <summary>
        /// Unlike the container's Dirty, the flag is always stored here; only the event waits for
        /// Load.
        /// </summary>
        public bool Dirty
        {
            get { return dirty; }
            set
            {
                dirty = value;
                if (enableEvents && (DirtyChanged != null))
                    DirtyChanged();
            }
        }

        private void buttonAddAlternative_Click(object sender, EventArgs e)
        {
            // The cap counts the rows currently shown, so a third click with two rows shows the
            // message and adds nothing.
            if (ltControls.Count == 2)
            {
                MessageBox.Show(this, "There cannot be more than 2 transport alternatives", "Alternative limitation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            var ltInfo = new LoadingTransportInfo(RockType, 0);
            ltList.Add(ltInfo, true);

            var lta = CreateControlForRockType(ltInfo, DestList);
            AddAlternative(lta);
            // Marking the new row dirty makes SaveData include it even if the user edits nothing.
            lta.Dirty = true;
        }


        /// <summary>
        /// After removing row n, each row numbered above n moves down by one and AllowDelete is
        /// recomputed; for example, row 2 becomes 1 when row 1 is removed. Height then shrinks to
        /// the lowest remaining row's Bottom.
        /// </summary>
        void lt_RemovedEvent(object sender, EventArgs e)
        {
            var lta = (LoadingTransportAlternativeControl)sender;
            Controls.Remove(lta);
            ltControls.Remove(lta);

            LoadingTransportAlternativeControl l;

            int maxBottom = 0;

            foreach (Control c in Controls)
            {
                if (c is LoadingTransportAlternativeControl)
                {
                    l = (LoadingTransportAlternativeControl)c;
                    if (l.Alternative > lta.Alternative)
                    {
                        l.Alternative--;
                        l.AllowDelete = l.Alternative > 0;
                    }
                    if (l.Bottom > maxBottom)
                        maxBottom = l.Bottom;
                }
            }

            Height = maxBottom;
        }

        private void LoadingTransportRockTypeControl_Load(object sender, EventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                switch (RockType)
                {
                    case RockTypeEnum.Waste:
                        BackColor = Color.Green;
                        break;
                    case RockTypeEnum.Ore:
                        BackColor = Color.Gray;
                        break;
                    case RockTypeEnum.Other:
                        BackColor = Color.Yellow;
                        break;
                }
                CreateTransportAlternativeControls();
            }
            // dirty is cleared after building the rows so that setup does not count as a change,
            // and events are switched on last.
            dirty = false;
            enableEvents = true;

        }

        /// <summary>
        /// Any row change marks this section dirty, which in turn raises DirtyChanged to the
        /// container.
        /// </summary>
        void lt_DirtyChanged()
        {
            Dirty = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelTitle = new System.Windows.Forms.Panel();
            this.labelRockType = new System.Windows.Forms.Label();
            this.buttonAddAlternative = new System.Windows.Forms.Button();
            this.labelDestination = new System.Windows.Forms.Label();
            this.labelMethod = new System.Windows.Forms.Label();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitle
            // 
            this.panelTitle.Controls.Add(this.labelRockType);
            this.panelTitle.Controls.Add(this.buttonAddAlternative);
            this.panelTitle.Controls.Add(this.labelDestination);
            this.panelTitle.Controls.Add(this.labelMethod);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(365, 20);
            this.panelTitle.TabIndex = 0;
            // 
            // labelRockType
            // 
            this.labelRockType.AutoSize = true;
            this.labelRockType.Location = new System.Drawing.Point(3, 3);
            this.labelRockType.Name = "labelRockType";
            this.labelRockType.Size = new System.Drawing.Size(27, 13);
            this.labelRockType.TabIndex = 2;
            this.labelRockType.Text = "type";
            // 
            // buttonAddAlternative
            // 
            this.buttonAddAlternative.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddAlternative.Image = MineSim.Add_16x16;
            this.buttonAddAlternative.Location = new System.Drawing.Point(325, 0);
            this.buttonAddAlternative.Name = "buttonAddAlternative";
            this.buttonAddAlternative.Size = new System.Drawing.Size(35, 20);
            this.buttonAddAlternative.TabIndex = 1;
            this.buttonAddAlternative.UseVisualStyleBackColor = true;
            this.buttonAddAlternative.Click += new System.EventHandler(this.buttonAddAlternative_Click);
            // 
            // labelDestination
            // 
            this.labelDestination.AutoSize = true;
            this.labelDestination.Location = new System.Drawing.Point(152, 3);
            this.labelDestination.Name = "labelDestination";
            this.labelDestination.Size = new System.Drawing.Size(60, 13);
            this.labelDestination.TabIndex = 1;
            this.labelDestination.Text = "Destination";
            // 
            // labelMethod
            // 
            this.labelMethod.AutoSize = true;
            this.labelMethod.Location = new System.Drawing.Point(40, 3);
            this.labelMethod.Name = "labelMethod";
            this.labelMethod.Size = new System.Drawing.Size(43, 13);
            this.labelMethod.TabIndex = 0;
            this.labelMethod.Text = "Method";
            // 
            // LoadingTransportRockTypeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTitle);
            this.Name = "LoadingTransportRockTypeControl";
            this.Size = new System.Drawing.Size(365, 20);
            this.Load += new System.EventHandler(this.LoadingTransportRockTypeControl_Load);
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
