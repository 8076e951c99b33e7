/*
 * Shows a bordered panel holding a bold "Insert point" label and reports close and resume requests
 * to an ActionListener. The constructor builds the child controls and stores the listener, and
 * Init can replace it, set the description and hook mouse entry. The public overloads taking
 * sender and EventArgs let the control be wired as event handlers and forward to the private Close
 * and Resume.
 */
using ExtendedPanel;
using PelviNor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions
{
    public class InsertPointControl : UserControl, DualBackgroundControl
    {
        /// <summary>
        /// Kept apart from labelCaption, so GetText and SetText read and write only this field and
        /// never change the label shown.
        /// </summary>
        private string description;

        private ActionListener eventManager;

        private IContainer components;

        private ExtendedPanel.ExtendedPanel extendedPanelLayer;

        private Label labelCaption;

        /// <summary>
        /// Close clears the listener this stores, so one instance closes only once unless Init
        /// gives it a new listener.
        /// </summary>
        public InsertPointControl(ActionListener manager)
        {
            InitializeComponent();
            eventManager = manager;
        }

        /// <summary>
        /// Each call adds another MouseEnter handler, so calling Init more than once runs Focus
        /// more than once per mouse entry.
        /// </summary>
        public void Init(ActionListener eventManager, string text)
        {
            this.eventManager = eventManager;
            description = text;
            MouseEnter += Focus;
        }

        public string GetText()
        {
            return description;
        }

        public void SetText(string text)
        {
            description = text;
        }

        private void Close()
        {
            if (eventManager != null)
            {
                // The listener is cleared before it is notified, so a re-entrant or repeated Close
                // does nothing and each listener gets the close command at most once.
                ActionListener actionListener = eventManager;
                eventManager = null;
                actionListener.ActionPerformed(CommandsAndStates.CLOSE_INSERT_POINT_CONTROL, false);
            }
        }

        /// <summary>
        /// Needs a listener. Close clears it, so Init must supply one again before Resume is
        /// called.
        /// </summary>
        private void Resume()
        {
            eventManager.ActionPerformed(CommandsAndStates.RESUME_INSERT_CONTROL);
        }

        /// <summary>
        /// Reads and writes the inner panel's colour, not the BackColor of this control itself.
        /// </summary>
        public Color PanelBackColor
        {
            get
            {
                return ((Control)extendedPanelLayer).BackColor;
            }
            set
            {
                ((Control)extendedPanelLayer).BackColor = value;
            }
        }

        public CornerStyle PanelCornerStyle
        {
            get
            {
                return ((CornerCtrl)extendedPanelLayer).CornerStyle;
            }
            set
            {
                ((CornerCtrl)extendedPanelLayer).CornerStyle = value;
            }
        }

        public void Focus(object sender, EventArgs e)
        {
            _ = ContainsFocus;
        }

        public void Close(object sender, EventArgs e)
        {
            Close();
        }

        public void Resume(object sender, EventArgs e)
        {
            Resume();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel is anchored to all four edges, so it keeps its 16-pixel offset and stretches
        /// as this 146 by 69 control is resized.
        /// </summary>
        private void InitializeComponent()
        {
            extendedPanelLayer = new ExtendedPanel.ExtendedPanel();
            labelCaption = new Label();
            extendedPanelLayer.SuspendLayout();
            SuspendLayout();
            extendedPanelLayer.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            ((CornerCtrl)extendedPanelLayer).BorderColor = System.Drawing.Color.Gray;
            extendedPanelLayer.CaptionColorOne = System.Drawing.Color.White;
            extendedPanelLayer.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            extendedPanelLayer.CaptionFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            extendedPanelLayer.CaptionTextColor = System.Drawing.Color.Black;
            extendedPanelLayer.Controls.Add(labelCaption);
            extendedPanelLayer.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            extendedPanelLayer.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            extendedPanelLayer.Location = new System.Drawing.Point(16, 16);
            extendedPanelLayer.Name = "extendedPanelLayer";
            extendedPanelLayer.ShowCaption = false;
            extendedPanelLayer.Size = new System.Drawing.Size(118, 40);
            extendedPanelLayer.TabIndex = 3;
            labelCaption.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelCaption.Location = new System.Drawing.Point(16, 16);
            labelCaption.Name = "labelCaption";
            labelCaption.Size = new System.Drawing.Size(97, 23);
            labelCaption.TabIndex = 8;
            labelCaption.Text = "Insert point";
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(extendedPanelLayer);
            base.Name = "InsertPointControl";
            base.Size = new System.Drawing.Size(146, 69);
            extendedPanelLayer.ResumeLayout(false);
            ResumeLayout(performLayout: false);
        }
    }
}
