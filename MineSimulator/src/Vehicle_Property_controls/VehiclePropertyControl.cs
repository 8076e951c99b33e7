/*
 * Hosts a set of vehicle property pages as tabs of one docking tab control and drives them as a
 * group. Pages are added, inserted or removed only through the methods here, which keep the
 * VehicleProperties list and the tab pages in the same order, so index i in one is index i in the
 * other; BeginUpdate, EndUpdate and SelectedTabType rely on this. LoadData stores the chosen
 * vehicles, makes a working clone of the first one, clears every page and then reloads them all
 * inside a BeginUpdate/EndUpdate pair. SaveData, Verify, ShiftListChanged and Dirty fan out to
 * every page, while activity-time calls are routed to a single page chosen by activity category.
 */
using C1.Win.C1Command;
using MineSimulator.Vehicle_Property_controls;
using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator.Vehicle_Property_controls
{
    /// <summary>
    /// Användarkontrollen visar egenskaperna för markfordonet.
    /// </summary>
    public class VehiclePropertyControl : UserControl, IVehiclePropertyControl
    {
        ModelDataHolder modelData;

        /// <summary>
        /// Pages in the same order as c1DockingTab1.TabPages; each PageType appears at most once
        /// when pages come in through AddPages or InsertPage.
        /// </summary>
        List<VehiclePropertyPageBaseControl> VehicleProperties = new List<VehiclePropertyPageBaseControl>(5);
        /// <summary>
        /// The vehicles passed to LoadData or set through Vehicles; only the first one is cloned
        /// into WorkCopyVehicle.
        /// </summary>
        private List<MineVehicle> vehicles;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1Command.C1DockingTab c1DockingTab1;

        /// <summary>
        /// The model data is only stored here and handed out through ModelData.
        /// </summary>
        public VehiclePropertyControl(ModelDataHolder md)
        {
            InitializeComponent();
            modelData = md;
        }

        /// <summary>
        /// Informerar alla TabSidor om att uppdatering ska påbörjas. 
        /// Ska endast kallas från subklasser som skapar egna tabsidor.
        /// </summary>
        public void BeginUpdate()
        {
            
            // The tab control is suspended first and each tab page after it, and EndUpdate resumes
            // them in the same order. Indexing TabPages with the list index assumes both
            // collections line up.
            this.c1DockingTab1.SuspendLayout();
            for (int i = 0; i < VehicleProperties.Count; i++)
            {
                this.c1DockingTab1.TabPages[i].SuspendLayout();

                VehicleProperties[i].BeginUpdate();
            }
        }

        /// <summary>
        /// Informerar alla TabSidor om att uppdatering ska avslutas. 
        /// Ska endast kallas från subklasser som skapar egna tabsidor.
        /// </summary>
        public void EndUpdate()
        {
            // Undoes what BeginUpdate suspended, so calls should come in pairs for each layout
            // suspension to be released.
            this.c1DockingTab1.ResumeLayout();
            for (int i = 0; i < VehicleProperties.Count; i++)
            {
                this.c1DockingTab1.TabPages[i].ResumeLayout();

                VehicleProperties[i].EndUpdate();
            }
        }

        /// <summary>
        /// Lägger till nya egenskapssidor för markfordonet.
        /// </summary>
        /// <param name="pages"></param>
        public void AddPages(List<VehiclePropertyPageBaseControl> pages)
        {
            C1DockingTabPage tabPage = null;

            // Se till att inte lägga till samma nytt.
            for (int i = 0; i < pages.Count; i++)
            {
                // A page whose PageType is already hosted is skipped, so a type passed twice, or
                // one added earlier, is hosted only once; the skipped control is not docked, not
                // given a host and not placed on a tab.
                if (VehicleProperties.Find(vpp => vpp.PageType == pages[i].PageType) == null)
                {
                    tabPage = new C1DockingTabPage();

                    pages[i].Dock = DockStyle.Fill;
                    pages[i].HostControl = this;
                    tabPage.Controls.Add(pages[i]);
                    tabPage.Text = pages[i].TabName;
                    c1DockingTab1.TabPages.Add(tabPage);

                    VehicleProperties.Add(pages[i]);
                }
            }
        }

        public void InsertPage(int atIndex, VehiclePropertyPageBaseControl page)
        {
            C1DockingTabPage tabPage = null;

            if (VehicleProperties.Find(vpp => vpp.PageType == page.PageType) == null)
            {
                tabPage = new C1DockingTabPage();

                page.Dock = DockStyle.Fill;
                page.HostControl = this;
                tabPage.Controls.Add(page);
                tabPage.Text = page.TabName;
                // The tab and the list entry go in at the same index so the two stay aligned;
                // atIndex has to lie between 0 and the current page count.
                c1DockingTab1.TabPages.Insert(atIndex, tabPage);

                VehicleProperties.Insert(atIndex, page);
            }
        }

        /// <summary>
        /// Laddar in data.
        /// Bör åsidosättas, dvs egen metod , i subklasser
        /// </summary>
        public virtual void LoadData(List<MineVehicle> vehList)
        {
            vehicles = vehList;
            if(vehicles == null || vehicles.Count == 0)
            {
                WorkCopyVehicle = null;
            }
            else
            {
                // SaveOutputData is turned off on the original vehicle before the clone is taken
                // from it.
                vehicles[0].SaveOutputData = false;
                // The working copy comes from the first vehicle only; with a null or empty list it
                // is null, and the pages are still cleared and reloaded.
                WorkCopyVehicle = (MineVehicle)Cloner.Clone(vehicles[0]);
            }
            
            for (int i = 0; i < VehicleProperties.Count; i++)
            {
                // Every page is cleared before any is reloaded, and this happens outside the
                // update bracket.
                VehicleProperties[i].Clear();
            }

            BeginUpdate();
            
            for (int i = 0; i < VehicleProperties.Count; i++)
            {
                // Pages fill while their layout is suspended, between BeginUpdate and EndUpdate.
                VehicleProperties[i].LoadData();
            }

            EndUpdate();
        }

        /// <summary>
        /// Sparar data i markfordonsobjekt.
        /// Kan åsidosättas i subklasser.
        /// </summary>
        public virtual void SaveData()
        {
            for (int i = 0; i < VehicleProperties.Count; i++)
            {
                VehicleProperties[i].SaveData();
            }
        }

        /// <summary>
        /// Verifierar data utanför kontrollen uppifrån de olika TabPages för att se att de är rimliga.
        /// Kan åsidosättas i subklasser.
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public virtual bool Verify(out string error)
        {
            error = "";
            string errorOut = null;

            for (int i = 0; i < VehicleProperties.Count; i++)
            {
                // Every page is checked even after one fails, so the message gets one line per
                // failing page; for example, two bad pages give two "At page …" lines.
                if (!VehicleProperties[i].Verify(out errorOut))
                {
                    error = error + String.Format("At page {0}: Error in data: {1}\n", VehicleProperties[i].TabName, errorOut);
                }
            }

            // With no pages, or with every page passing, nothing is appended and the result is
            // true.
            if (string.IsNullOrEmpty(error))
                return true;

            return false;
        }

        /// <summary>
        /// Tar bort sidan eller flikarna som har samma typ som pageType.
        /// </summary>
        /// <param name="pageType"></param>
        public void RemovePage(VehiclePropertyPageBaseControl.PageTypeEnum pageType)
        {
            for (int i = 0; i < VehicleProperties.Count; i++)
            {
                if (VehicleProperties[i].PageType == pageType)
                {
                    // The tab and the list entry are removed at the same index to keep them
                    // aligned.
                    c1DockingTab1.TabPages.RemoveAt(i);
                    VehicleProperties.RemoveAt(i);
                    // Stepping back re-checks the page that moved into slot i, so consecutive
                    // pages of the same type are all removed.
                    i--;
                }
            }
        }

        /// <summary>
        /// Maps a time type to a value basis. PerMeter, PerDistance, TimePerDistance and
        /// PerDrillLength become PerDistance, PerCubicMeter becomes PerVolume, and any other type
        /// stays Static; for example, PerCubicMeter reaches the other overload as PerVolume.
        /// </summary>
        public void ShowActivityTimes(ActivityTypeEnum actType, Guid typeID, ActivityCategoryEnum actCategory,
                            Activity.ActivityTimeTypeEnum timeType, string activityName)
        {
            ValueBasisEnum valueBasis = ValueBasisEnum.Static;
            switch (timeType)
            {
                case Activity.ActivityTimeTypeEnum.PerMeter:
                case Activity.ActivityTimeTypeEnum.PerDistance:
                case Activity.ActivityTimeTypeEnum.TimePerDistance:
                case Activity.ActivityTimeTypeEnum.PerDrillLength:
                    valueBasis = ValueBasisEnum.PerDistance;
                    break;
                case Activity.ActivityTimeTypeEnum.PerCubicMeter:
                    valueBasis = ValueBasisEnum.PerVolume;
                    break;
            }
            ShowActivityTimes(actType, typeID, actCategory, valueBasis, activityName);
        }

        public void ShowActivityTimes(ActivityTypeEnum actType, Guid typeID, 
                            ActivityCategoryEnum actCategory, ValueBasisEnum valueBasis, 
                            string activityName)
        {
            VehiclePropertyPageBaseControl page = null;

            // Productive activities go to the ActivityTimesProduction page and non-productive ones
            // to the ActivityTimes page; any other category, or a page that is not hosted, leaves
            // page null and the call does nothing.
            switch (actCategory)
            {
                case ActivityCategoryEnum.Productive:
                    page = VehicleProperties.Find(ppc => ppc.PageType == VehiclePropertyPageBaseControl.PageTypeEnum.ActivityTimesProduction);
                    break;
                case ActivityCategoryEnum.NonProductive:
                    page = VehicleProperties.Find(ppc => ppc.PageType == VehiclePropertyPageBaseControl.PageTypeEnum.ActivityTimes);
                    break;
            }

            if (page != null)
            {
                switch (actCategory)
                {
                    case ActivityCategoryEnum.Productive:
                        // The cast assumes the page with this PageType is this concrete control
                        // class; a different class carrying the same PageType would throw
                        // InvalidCastException.
                        VehicleActivityTimesProductionPropertyControl apc = (VehicleActivityTimesProductionPropertyControl)page;
                        apc.ShowActivityTimes(actCategory, actType, typeID, valueBasis, activityName);
                        break;
                    case ActivityCategoryEnum.NonProductive:
                        VehicleActivityTimesPropertyControl apc2 = (VehicleActivityTimesPropertyControl)page;
                        apc2.ShowActivityTimes(actCategory, actType, typeID, valueBasis, activityName);
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same category-to-page routing and casts as ShowActivityTimes.
        /// </summary>
        public void RemoveActivityTimes(ActivityTypeEnum actType, Guid typeID, ActivityCategoryEnum actCategory)
        {
            VehiclePropertyPageBaseControl page = null;

            switch (actCategory)
            {
                case ActivityCategoryEnum.Productive:
                    page = VehicleProperties.Find(ppc => ppc.PageType == VehiclePropertyPageBaseControl.PageTypeEnum.ActivityTimesProduction);
                    break;
                case ActivityCategoryEnum.NonProductive:
                    page = VehicleProperties.Find(ppc => ppc.PageType == VehiclePropertyPageBaseControl.PageTypeEnum.ActivityTimes);
                    break;
            }

            if (page != null)
            {
                switch (actCategory)
                {
                    case ActivityCategoryEnum.Productive:
                        VehicleActivityTimesProductionPropertyControl apc = (VehicleActivityTimesProductionPropertyControl)page;
                        apc.RemoveActivityTimes(actType, typeID);
                        break;
                    case ActivityCategoryEnum.NonProductive:
                        VehicleActivityTimesPropertyControl apc2 = (VehicleActivityTimesPropertyControl)page;
                        apc2.RemoveActivityTimes(actType, typeID);
                        break;
                }
            }
        }

        public void ShiftListChanged(ShiftList list)
        {
            for (int i = 0; i < VehicleProperties.Count; i++)
            {
                VehicleProperties[i].ShiftListChanged(list);
            }
        }

        void OnLoaded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returnerar flaggan som visar om datan har ändrats.
        /// </summary>
        public bool Dirty
        {
            // True as soon as one page reports changes; with no pages it is false.
            get
            {
                for (int i = 0; i < VehicleProperties.Count; i++)
                {
                    if (VehicleProperties[i].Dirty)
                        return true;
                }

                return false;
            }
        }

        public ModelDataHolder ModelData
        {
            get
            {
                return modelData;
            }
        }

        /// <summary>
        /// Lista med urvalda fordon
        /// </summary>
        public List<MineVehicle> Vehicles
        {
            get { return vehicles; }
            set { vehicles = value; }
        }

        /// <summary>
        /// Set only by LoadData and replaced on every call to it.
        /// </summary>
        public MineVehicle WorkCopyVehicle
        {
            get;
            private set;
        }

        /// <summary>
        /// Den aktuella flikens typ.
        /// </summary>
        public VehiclePropertyPageBaseControl.PageTypeEnum SelectedTabType
        {
            get
            {
                // Reads the list at the tab control's selected index, which relies on the two
                // staying aligned; with no selected tab it reports General.
                if (c1DockingTab1.SelectedTab != null)
                    return VehicleProperties[c1DockingTab1.SelectedIndex].PageType;

                return VehiclePropertyPageBaseControl.PageTypeEnum.General;
            }
            set
            {
                // A type that is not hosted selects the first tab instead.
                int index = VehicleProperties.FindIndex(v => v.PageType == value);

                if (index < 0)
                    index = 0;

                c1DockingTab1.SelectedIndex = index;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod genererad av Windows Formulärdesigner

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.c1DockingTab1 = new C1.Win.C1Command.C1DockingTab();
            ((System.ComponentModel.ISupportInitialize)(this.c1DockingTab1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1DockingTab1
            // 
            this.c1DockingTab1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1DockingTab1.Location = new System.Drawing.Point(0, 0);
            this.c1DockingTab1.Name = "c1DockingTab1";
            this.c1DockingTab1.Size = new System.Drawing.Size(569, 320);
            this.c1DockingTab1.TabIndex = 0;
            this.c1DockingTab1.TabsSpacing = 0;
            this.c1DockingTab1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Black;
            // 
            // VehiclePropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.c1DockingTab1);
            this.Name = "VehiclePropertyControl";
            this.Size = new System.Drawing.Size(569, 320);
            this.Load += new System.EventHandler(this.OnLoaded);
            ((System.ComponentModel.ISupportInitialize)(this.c1DockingTab1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
