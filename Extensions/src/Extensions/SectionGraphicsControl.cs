/*
 * Settings page with four drop-down lists that pick a surface profile by list index: undeveloped
 * and developed in a design panel, and the same pair in an animation panel. The caller fills every
 * list with FillComboBoxes, then sets the starting indices with SelectAll, which also keeps them
 * for Cancel. Each user change in a list goes through OnProfileChanged to SelectProfile, which
 * maps the list to a profile type and triggers the matching change command with the index. Accept
 * writes the four indices to the graphic settings, and Close closes with the 3D-settings-changed
 * state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ExtendedPanel;


namespace Extensions
{
    /// <summary>
    /// Settings page for the section surface profiles. Choices are applied live as the combo boxes
    /// change, written to settings on Accept, and rolled back on Cancel.
    /// </summary>
    public class SectionGraphicsControl : SettingsControl, DualBackgroundControl
    {
        /// <summary>
        /// Four entries, null until SelectAll runs. Each SelectAll call replaces the array, so
        /// Cancel restores the values from the most recent call, not any earlier one.
        /// </summary>
        private int[] selectedProfiles = null;

        /// <summary>
        /// InitializeComponent does not assign this, so it stays null and Dispose skips it unless
        /// something else sets it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ComboBox comboBoxDesignModeUndeveloped;
        private System.Windows.Forms.ComboBox comboBoxAnimationModeUndeveloped;
        private System.Windows.Forms.ComboBox comboBoxAnimationModeDeveloped;
        private System.Windows.Forms.Label labelDeveloped;
        private System.Windows.Forms.Label labelUndeveloped;
        private System.Windows.Forms.Label labelDesign;
        private System.Windows.Forms.Label labelAnimationTitle;
        private System.Windows.Forms.Label labelDesignTitle;
        private ExtendedPanel.ExtendedPanel extendedPanelAnimation;
        private ExtendedPanel.ExtendedPanel extendedPanelDesign;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.ComboBox comboBoxDesignModeDeveloped;
        private System.Windows.Forms.Label label1;

        public SectionGraphicsControl()
        {
            // Erforderlich für die Windows.Forms-Klassenkompatibilität
            InitializeComponent();
        }

        /// <summary>
        /// Verwenden Sie ggf. die verwendeten Ressourcen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose. The base class is
            // disposed in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code


        /// <summary>
        /// All four combo boxes use DropDownList, so the user cannot type free text and
        /// SelectedIndex is always a list position or -1. They share the single OnProfileChanged
        /// handler. The design panel sits at y 16 and the animation panel at y 145, both 264 by 120
        /// with no caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelUndeveloped = new System.Windows.Forms.Label();
            this.labelDeveloped = new System.Windows.Forms.Label();
            this.comboBoxAnimationModeDeveloped = new System.Windows.Forms.ComboBox();
            this.comboBoxAnimationModeUndeveloped = new System.Windows.Forms.ComboBox();
            this.labelDesign = new System.Windows.Forms.Label();
            this.comboBoxDesignModeUndeveloped = new System.Windows.Forms.ComboBox();
            this.extendedPanelAnimation = new ExtendedPanel.ExtendedPanel();
            this.labelAnimationTitle = new System.Windows.Forms.Label();
            this.extendedPanelDesign = new ExtendedPanel.ExtendedPanel();
            this.comboBoxDesignModeDeveloped = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelDesignTitle = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.extendedPanelAnimation.SuspendLayout();
            this.extendedPanelDesign.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelUndeveloped
            // 
            this.labelUndeveloped.Location = new System.Drawing.Point(16, 25);
            this.labelUndeveloped.Name = "labelUndeveloped";
            this.labelUndeveloped.Size = new System.Drawing.Size(232, 16);
            this.labelUndeveloped.TabIndex = 6;
            this.labelUndeveloped.Text = "The display surface of an undeveloped area.";
            // 
            // labelDeveloped
            // 
            this.labelDeveloped.Location = new System.Drawing.Point(16, 70);
            this.labelDeveloped.Name = "labelDeveloped";
            this.labelDeveloped.Size = new System.Drawing.Size(232, 16);
            this.labelDeveloped.TabIndex = 5;
            this.labelDeveloped.Text = "The display surface of a developed area.";
            // 
            // comboBoxAnimationModeDeveloped
            // 
            this.comboBoxAnimationModeDeveloped.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAnimationModeDeveloped.Location = new System.Drawing.Point(16, 86);
            this.comboBoxAnimationModeDeveloped.Name = "comboBoxAnimationModeDeveloped";
            this.comboBoxAnimationModeDeveloped.Size = new System.Drawing.Size(232, 21);
            this.comboBoxAnimationModeDeveloped.TabIndex = 4;
            this.comboBoxAnimationModeDeveloped.SelectedIndexChanged += new System.EventHandler(this.OnProfileChanged);
            // 
            // comboBoxAnimationModeUndeveloped
            // 
            this.comboBoxAnimationModeUndeveloped.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAnimationModeUndeveloped.Location = new System.Drawing.Point(16, 40);
            this.comboBoxAnimationModeUndeveloped.Name = "comboBoxAnimationModeUndeveloped";
            this.comboBoxAnimationModeUndeveloped.Size = new System.Drawing.Size(232, 21);
            this.comboBoxAnimationModeUndeveloped.TabIndex = 3;
            this.comboBoxAnimationModeUndeveloped.SelectedIndexChanged += new System.EventHandler(this.OnProfileChanged);
            // 
            // labelDesign
            // 
            this.labelDesign.Location = new System.Drawing.Point(16, 25);
            this.labelDesign.Name = "labelDesign";
            this.labelDesign.Size = new System.Drawing.Size(232, 16);
            this.labelDesign.TabIndex = 7;
            this.labelDesign.Text = "The display surface of an undeveloped area.";
            // 
            // comboBoxDesignModeUndeveloped
            // 
            this.comboBoxDesignModeUndeveloped.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDesignModeUndeveloped.Location = new System.Drawing.Point(16, 40);
            this.comboBoxDesignModeUndeveloped.Name = "comboBoxDesignModeUndeveloped";
            this.comboBoxDesignModeUndeveloped.Size = new System.Drawing.Size(232, 21);
            this.comboBoxDesignModeUndeveloped.TabIndex = 2;
            this.comboBoxDesignModeUndeveloped.SelectedIndexChanged += new System.EventHandler(this.OnProfileChanged);
            // 
            // extendedPanelAnimation
            // 
            this.extendedPanelAnimation.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelAnimation.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelAnimation.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelAnimation.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelAnimation.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelAnimation.Controls.Add(this.labelAnimationTitle);
            this.extendedPanelAnimation.Controls.Add(this.comboBoxAnimationModeUndeveloped);
            this.extendedPanelAnimation.Controls.Add(this.labelDeveloped);
            this.extendedPanelAnimation.Controls.Add(this.labelUndeveloped);
            this.extendedPanelAnimation.Controls.Add(this.comboBoxAnimationModeDeveloped);
            this.extendedPanelAnimation.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelAnimation.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelAnimation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelAnimation.Location = new System.Drawing.Point(16, 145);
            this.extendedPanelAnimation.Name = "extendedPanelAnimation";
            this.extendedPanelAnimation.ShowCaption = false;
            this.extendedPanelAnimation.Size = new System.Drawing.Size(264, 120);
            this.extendedPanelAnimation.TabIndex = 2;
            // 
            // labelAnimationTitle
            // 
            this.labelAnimationTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAnimationTitle.Location = new System.Drawing.Point(16, 6);
            this.labelAnimationTitle.Name = "labelAnimationTitle";
            this.labelAnimationTitle.Size = new System.Drawing.Size(100, 18);
            this.labelAnimationTitle.TabIndex = 1;
            this.labelAnimationTitle.Text = "Animation view";
            // 
            // extendedPanelDesign
            // 
            this.extendedPanelDesign.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelDesign.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelDesign.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelDesign.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelDesign.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelDesign.Controls.Add(this.comboBoxDesignModeDeveloped);
            this.extendedPanelDesign.Controls.Add(this.label1);
            this.extendedPanelDesign.Controls.Add(this.labelDesignTitle);
            this.extendedPanelDesign.Controls.Add(this.comboBoxDesignModeUndeveloped);
            this.extendedPanelDesign.Controls.Add(this.labelDesign);
            this.extendedPanelDesign.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelDesign.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelDesign.Location = new System.Drawing.Point(16, 16);
            this.extendedPanelDesign.Name = "extendedPanelDesign";
            this.extendedPanelDesign.ShowCaption = false;
            this.extendedPanelDesign.Size = new System.Drawing.Size(264, 120);
            this.extendedPanelDesign.TabIndex = 1;
            // 
            // comboBoxDesignModeDeveloped
            // 
            this.comboBoxDesignModeDeveloped.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDesignModeDeveloped.Location = new System.Drawing.Point(16, 86);
            this.comboBoxDesignModeDeveloped.Name = "comboBoxDesignModeDeveloped";
            this.comboBoxDesignModeDeveloped.Size = new System.Drawing.Size(232, 21);
            this.comboBoxDesignModeDeveloped.TabIndex = 9;
            this.comboBoxDesignModeDeveloped.SelectedIndexChanged += new System.EventHandler(this.OnProfileChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(232, 16);
            this.label1.TabIndex = 8;
            this.label1.Text = "The display surface of a developed area.";
            // 
            // labelDesignTitle
            // 
            this.labelDesignTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDesignTitle.Location = new System.Drawing.Point(16, 6);
            this.labelDesignTitle.Name = "labelDesignTitle";
            this.labelDesignTitle.Size = new System.Drawing.Size(100, 16);
            this.labelDesignTitle.TabIndex = 0;
            this.labelDesignTitle.Text = "Design view";
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(32, 272);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(232, 32);
            this.labelDescription.TabIndex = 3;
            this.labelDescription.Text = "Settings of the 3D-appearance are applied to all sections.";
            // 
            // SectionGraphicsControl
            // 
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.extendedPanelDesign);
            this.Controls.Add(this.extendedPanelAnimation);
            this.Name = "SectionGraphicsControl";
            this.extendedPanelAnimation.ResumeLayout(false);
            this.extendedPanelDesign.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public override void Accept()
        {
            // Each combo box is saved under its own key. The stored value is the list index, so
            // the order of the names given to FillComboBoxes has to stay stable between sessions.
            SyvoLia.Core.Settings.SettingsRepository.Write(PelviNor.SettingsKeyNames.GraphicSettings, "SecDesign", comboBoxDesignModeUndeveloped.SelectedIndex);
            SyvoLia.Core.Settings.SettingsRepository.Write(PelviNor.SettingsKeyNames.GraphicSettings, "SecDevDesign", comboBoxDesignModeDeveloped.SelectedIndex);
            // The animation boxes are saved as SecDevel and SecUndev, the same pairing
            // OnProfileChanged uses for the Developed and Undeveloped types. With no selection, -1
            // is written.
            SyvoLia.Core.Settings.SettingsRepository.Write(PelviNor.SettingsKeyNames.GraphicSettings, "SecDevel", comboBoxAnimationModeDeveloped.SelectedIndex);
            SyvoLia.Core.Settings.SettingsRepository.Write(PelviNor.SettingsKeyNames.GraphicSettings, "SecUndev", comboBoxAnimationModeUndeveloped.SelectedIndex);
        }

        public override void Cancel()
        {
            // Cancel re-triggers the profiles that were passed to SelectAll, so SelectAll must run
            // first or selectedProfiles is null. The array order is design, developed,
            // undeveloped, devDesign. Design is restored through the TBA profile type, which is
            // the type OnProfileChanged uses for the design-undeveloped combo box.
            SelectProfile(PelviNor.SectionProfileTypeEnum.TBA, selectedProfiles[0]);
            // All four commands fire even for boxes the user never changed, so every profile is
            // set back to its SelectAll value.
            SelectProfile(PelviNor.SectionProfileTypeEnum.Developed, selectedProfiles[1]);
            SelectProfile(PelviNor.SectionProfileTypeEnum.Undeveloped, selectedProfiles[2]);
            SelectProfile(PelviNor.SectionProfileTypeEnum.DevelopedDesign, selectedProfiles[3]);
        }

        public override void Close()
        {
            // The base Close overload receives Settings3DChanged as the state to report.
            Close(PelviNor.CommandsAndStates.Settings3DChanged);
        }

        /// <summary>
        /// Stores the incoming indices as the values Cancel restores to. Change events are switched
        /// off while the boxes are set, so loading the page does not trigger profile commands.
        /// FillComboBoxes must run first, or any index other than -1 throws.
        /// </summary>
        public void SelectAll(int design, int dev, int undev, int devDesign)
        {
            selectedProfiles = new []{design, dev, undev, devDesign};
            Disable();
            // The parameter order differs from the box order. design goes to design-undeveloped,
            // devDesign to design-developed, dev to animation-developed and undev to
            // animation-undeveloped.
            comboBoxDesignModeUndeveloped.SelectedIndex = design;
            comboBoxDesignModeDeveloped.SelectedIndex = devDesign;
            comboBoxAnimationModeDeveloped.SelectedIndex = dev;
            comboBoxAnimationModeUndeveloped.SelectedIndex = undev;
            Enable();
        }

        /// <summary>
        /// The same list goes into all four boxes, so one index means the same profile in every
        /// view.
        /// </summary>
        public void FillComboBoxes(string[] graphics)
        {
            // Each list is cleared before AddRange, so a repeated call replaces the entries
            // instead of appending to them.
            comboBoxDesignModeUndeveloped.Items.Clear();
            comboBoxDesignModeUndeveloped.Items.AddRange(graphics);
            comboBoxDesignModeDeveloped.Items.Clear();
            comboBoxDesignModeDeveloped.Items.AddRange(graphics);
            comboBoxAnimationModeDeveloped.Items.Clear();
            comboBoxAnimationModeDeveloped.Items.AddRange(graphics);
            comboBoxAnimationModeUndeveloped.Items.Clear();
            comboBoxAnimationModeUndeveloped.Items.AddRange(graphics);
        }

        private void SelectProfile(PelviNor.SectionProfileTypeEnum profileType, int selectedIndex)
        {
            // A profile type outside these four cases triggers nothing. For example, Developed
            // with index 2 triggers ChangeDevelopedSectionProfile with 2.
            switch (profileType)
            {
                case PelviNor.SectionProfileTypeEnum.TBA:
                    Trigger(PelviNor.CommandsAndStates.ChangeTBASectionProfile, selectedIndex);
                    break;
                case PelviNor.SectionProfileTypeEnum.Developed:
                    Trigger(PelviNor.CommandsAndStates.ChangeDevelopedSectionProfile, selectedIndex);
                    break;
                case PelviNor.SectionProfileTypeEnum.Undeveloped:
                    Trigger(PelviNor.CommandsAndStates.ChangeUndevelopedSectionProfile, selectedIndex);
                    break;
                case PelviNor.SectionProfileTypeEnum.DevelopedDesign:
                    Trigger(PelviNor.CommandsAndStates.ChangeSectionProfileDesign, selectedIndex);
                    break;
            }
        }

        /// <summary>
        /// The getter reads only the design panel, and the setter keeps both panels in sync.
        /// </summary>
        public System.Drawing.Color PanelBackColor
        {
            get { return extendedPanelDesign.BackColor; }
            set
            {
                extendedPanelDesign.BackColor = value;
                extendedPanelAnimation.BackColor = value;
            }
        }

        /// <summary>
        /// Same pattern as PanelBackColor. The getter reads the design panel and the setter writes
        /// both panels.
        /// </summary>
        public ExtendedPanel.CornerStyle PanelCornerStyle
        {
            get { return extendedPanelDesign.CornerStyle; }
            set
            {
                extendedPanelDesign.CornerStyle = value;
                extendedPanelAnimation.CornerStyle = value;
            }
        }

        /// <summary>
        /// Any sender not matched below is the design-undeveloped box, and it falls through to TBA.
        /// </summary>
        private void OnProfileChanged(object sender, System.EventArgs e)
        {
            // TBA is the fallback value, so it also covers the design-undeveloped box, which no
            // branch below tests.
            PelviNor.SectionProfileTypeEnum type = PelviNor.SectionProfileTypeEnum.TBA;
            if (sender == comboBoxAnimationModeDeveloped)
            {
                type = PelviNor.SectionProfileTypeEnum.Developed;
            }
            else if (sender == comboBoxAnimationModeUndeveloped)
            {
                type = PelviNor.SectionProfileTypeEnum.Undeveloped;
            }
            else if (sender == comboBoxDesignModeDeveloped)
            {
                type = PelviNor.SectionProfileTypeEnum.DevelopedDesign;
            }
            // The cast holds because InitializeComponent attaches this handler only to the four
            // combo boxes. For example, picking the third entry in the animation-developed box
            // gives Developed and index 2, which triggers ChangeDevelopedSectionProfile with 2.
            SelectProfile(type, ((ComboBox)sender).SelectedIndex);
        }
    }
}
