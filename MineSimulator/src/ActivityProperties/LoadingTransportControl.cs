/*
 * Builds a vertical stack of per-rock-type loading and transport editors for one activity and
 * sizes itself to fit them. LoadData picks the rock types from the LoadingTransportMode already
 * set on the control. It then creates one LoadingTransportRockTypeControl per type, all sharing
 * one LtList and one destination list, and wires each child's size and dirty events back here.
 * SaveData asks every child to save and joins their error texts. Dirty passes child changes
 * upward, but only once this control's Load event has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.ActivityProperties
{
    public class LoadingTransportControl : UserControl
    {
        //what to display
        public enum DisplayOptionEnum
        {
            All,
            NoDestination
        }

        /// <summary>
        /// Transport methods offered when LoadData gets no location; otherwise the location's
        /// AllowedTransportMethods are used.
        /// </summary>
        private static readonly TransportMethodEnum[] loaderAndTruck = new[] { TransportMethodEnum.Loader, TransportMethodEnum.Truck };

        public event DirtyDelegate DirtyChanged;


        /// <summary>
        /// Set by LoadData from Cloner.Clone of the activity's LTInfo; every rock-type child
        /// receives this same instance.
        /// </summary>
        public LoadingTransportInfoList LtList;
        /// <summary>
        /// Writing this public field directly changes the flag without raising DirtyChanged, unlike
        /// the Dirty property.
        /// </summary>
        public bool dirty;
        /// <summary>
        /// Stays false until the Load event fires, so Dirty ignores changes made while the control
        /// is being filled.
        /// </summary>
        private bool enableEvents;

        LocationData TheLocation;
        ModelDataHolder ModelData;
        private LoadingTransportModeEnum loadingTransportMode;

        private System.ComponentModel.IContainer components = null;


        public LoadingTransportControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If this immediate-from location is null then destinations will be include all
        /// </summary>
        public void LoadData(ModelDataHolder modelData, DisplayOptionEnum displayOption, LocationData loc,
                             Activity act, LoadingTransportModeEnum ltMode)
        {
            // The switch below reads the LoadingTransportMode value already set on this control,
            // so set that property before calling LoadData.
            ModelData = modelData;
            TheLocation = loc;

            SuspendLayout();

            // Stays null for any mode not listed below, which leaves no children and, after the
            // final size update, a height of 0.
            RockTypeEnum[] displayedRockTypes = null;

            //Determine which rocks types we should have in our control depending on the LT mode
            switch (loadingTransportMode)
            {
                case LoadingTransportModeEnum.OneLoadingUnitAndTransportEfficiency:
                    displayedRockTypes = new[] { RockTypeEnum.Waste, RockTypeEnum.Ore };
                    break;
                case LoadingTransportModeEnum.IdealLoadingAndTransport:
                    displayedRockTypes = new[] { RockTypeEnum.Other };
                    break;
                case LoadingTransportModeEnum.MixedLoadingAndTransport:
                    displayedRockTypes = new[] { RockTypeEnum.Waste, RockTypeEnum.Ore, RockTypeEnum.Other };
                    break;
            }



            int height = Height;

            LoadingTransportRockTypeControl[] ltrt = null;

            // Old children are removed before rebuilding, so calling LoadData again does not stack
            // duplicate rock-type sections.
            Controls.Clear();
            if (displayedRockTypes != null)
            {
                List<LocationData> destinations = null;

                if (displayOption == DisplayOptionEnum.All)
                {
                    destinations = modelData.Layout.GetDestinations(false);
                    // The location being edited is taken out of its own destination list by
                    // matching ID.
                    if (destinations != null && loc != null)
                        destinations = destinations.Where(o => o.ID != loc.ID).ToList();
                }

                LoadingTransportRockTypeControl ctrl;

                LtList = (LoadingTransportInfoList)Cloner.Clone(act.LTInfo);

                var transportMethods = loaderAndTruck;
                if (loc != null)
                    transportMethods = loc.AllowedTransportMethods;

                ltrt = new LoadingTransportRockTypeControl[displayedRockTypes.Length];


                // Example: MixedLoadingAndTransport gives three children, Waste, Ore and Other,
                // shown top to bottom in that order.
                for (int i = 0; i < displayedRockTypes.Length; i++)
                {
                    ctrl = new LoadingTransportRockTypeControl(ModelData, LtList,
                                                                   destinations, displayedRockTypes[i], transportMethods);
                    ctrl.Dock = DockStyle.Top;

                    ltrt[i] = ctrl;

                    Controls.Add(ctrl);

                    // With DockStyle.Top, WinForms docks from the back of the z-order first, so
                    // bringing each new child to the front places it below those added earlier.
                    ctrl.BringToFront();

                    int h = ctrl.Bottom;
                }
            }
            ResumeLayout();

            // Handlers are attached after ResumeLayout, so size changes during the build are not
            // routed here; the explicit call below sets the height once instead.
            if (ltrt != null)
            {
                for (int i = 0; i < ltrt.Length; i++)
                {
                    ltrt[i].SizeChanged += ltrt_SizeChanged;
                    ltrt[i].DirtyChanged += ltrt_DirtyChanged;
                }
            }

            // Sizes the control now; with no children the sum, and so the height, is 0.
            ltrt_SizeChanged(this, new EventArgs());
        }

        /// <summary>
        /// Takes the total height of all stacked children, whichever one raised the event.
        /// </summary>
        void ltrt_SizeChanged(object sender, EventArgs e)
        {
            Height = Controls.Cast<Control>().Sum(c => c.Height);
        }


        /// <summary>
        /// Every child is saved even after one fails, and their messages are joined; the result is
        /// true only when no child reported an error.
        /// </summary>
        public bool SaveData(out string error)
        {
            error = null;
            string err;
            foreach (Control ctl in Controls)
            {
                if ((ctl is LoadingTransportRockTypeControl) && !((LoadingTransportRockTypeControl)ctl).SaveData(out err))
                    error = error + err;
            }

            return string.IsNullOrEmpty(error);
        }

        private void SetLoadingAndTransportMode(LoadingTransportModeEnum mode)
        {
        }

        /// <summary>
        /// We'll just store this here since it would just clutter up the LoadingTransportInfoList to get it in there
        /// </summary>
        public LoadingTransportModeEnum LoadingTransportMode
        {
            get { return loadingTransportMode; }
            set
            {
                if (loadingTransportMode != value)
                {
                    loadingTransportMode = value;
                    SetLoadingAndTransportMode(value);
                }
            }
        }

        /// <summary>
        /// Before Load, a set is ignored completely: neither the flag nor the event changes. After
        /// Load, every set raises DirtyChanged, even if the value is unchanged.
        /// </summary>
        public bool Dirty
        {
            get { return dirty; }
            set
            {
                if (enableEvents)
                {
                    dirty = value;
                    if (DirtyChanged != null)
                        DirtyChanged();
                }
            }
        }

        /// <summary>
        /// Any child change marks the whole control dirty; nothing here sets it back to false.
        /// </summary>
        void ltrt_DirtyChanged()
        {
            Dirty = true;

        }

        private void LoadingTransportControl_Load(object sender, EventArgs e)
        {
            enableEvents = true;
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Name = "LoadingTransportControl";
            this.Size = new System.Drawing.Size(213, 117);
            this.Load += new System.EventHandler(this.LoadingTransportControl_Load);
            this.ResumeLayout(false);
        }
    }
}
