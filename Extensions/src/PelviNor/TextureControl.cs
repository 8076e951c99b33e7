/*
 * Shows a settings panel for switching texture drawing on or off, with a preview of the current
 * texture bitmap. Init reads the model's texture flag and the texture file path, then loads them
 * into the checkbox and preview while change events are suppressed. Checkbox changes send TEXTURE
 * and the open button sends TEXTUREFILE through Trigger. Accept writes the model's current values
 * to the settings repository, and Cancel restores the values read at Init. Init must run before
 * CurrentTextureFile is set, because the setter reads modelControl.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Core;
using SyvoLia.Core.Settings;

namespace PelviNor
{
    /// <summary>
    /// A <see cref="Extensions.SettingsControl"/> displaying GUI to set the use of texture bitmaps.
    /// </summary>
    public class TextureControl : Extensions.SettingsControl, Extensions.DualBackgroundControl
    {
        /// <summary>
        /// Only Init writes these two fields; Cancel reads them to undo any changes made while the
        /// panel was open.
        /// </summary>
        private bool originalTextureValue;
        private string originalTexturePath;
        /// <summary>
        /// Set in Init. Until then it is null, so Accept, and CurrentTextureFile given an empty
        /// path, would throw NullReferenceException.
        /// </summary>
        private Extensions.DeveloperGUI modelControl;
        private System.ComponentModel.IContainer components;
        private ExtendedPanel.ExtendedPanel extendedPanelTexture;
        private Label labelTexture;
        private Button buttonOpenTextureFile;
        private CheckBox checkBoxDrawUsingTexture;
        private PictureBox pictureBoxTexture;
        private Label labelNoFileSelected;

        /// <summary>
        /// Builds only the designer controls; Init must be called before the control is used.
        /// </summary>
        public TextureControl()
        {
            InitializeComponent();
        }

        public override void Init(ActionListener eventManager, string description, Extensions.DevManager manager)
        {
            base.Init(eventManager, description, manager);

            // This requires the manager's frame to be a DeveloperGUI; any other frame type throws
            // InvalidCastException.
            modelControl = (Extensions.DeveloperGUI)manager.GetFrame();
            // The values at open are kept so that Cancel can restore them.
            originalTextureValue = modelControl.DrawUsingTexture;
            originalTexturePath = NeHeTexture.TexFile;

            // Disable is called so that setting the checkbox here does not Trigger TEXTURE through
            // CheckedChanged.
            Disable();
            checkBoxDrawUsingTexture.Checked = originalTextureValue;
            // The path is set after the checkbox because the setter's empty-path branch reads
            // modelControl.DrawUsingTexture to decide whether the checkbox stays enabled.
            CurrentTextureFile = originalTexturePath;
            Enable();
        }

        public override void Accept()
        {
            // Both values are read from the live model rather than from the dialog, so they hold
            // whatever TEXTURE and TEXTUREFILE last applied.
            SettingsRepository.Write(SettingsKeyNames.GraphicSettings, "TextureApplied", modelControl.DrawUsingTexture);
            SettingsRepository.Write(SettingsKeyNames.GraphicSettings, "TextureFile", NeHeTexture.TexFile);
        }

        public override void Cancel()
        {
            // A reload is flagged only when the path actually changed, which avoids reloading the
            // same file.
            if (NeHeTexture.TexFile != originalTexturePath)
            {
                NeHeTexture.TexFile = originalTexturePath;
                NeHeTexture.LoadRequired = true;
            }
            // TEXTURE is always sent, even when the value is unchanged, so the model is reset to
            // its state at Init.
            Trigger(CommandsAndStates.TEXTURE, originalTextureValue);
        }

        /// <summary>
        /// Set the currrent texture bitmap file visualized in the TextureControl GUI.
        /// </summary>
        public string CurrentTextureFile
        { set
          { if(value == null || value.Length == 0)
            { checkBoxDrawUsingTexture.Text = "Apply texture bitmap";
                // With no file, the checkbox stays usable only while texturing is already on, so
                // the user can still turn it off.
                checkBoxDrawUsingTexture.Enabled = modelControl.DrawUsingTexture;
                // The preview image is not cleared here, so a previously loaded bitmap stays
                // visible beside this label.
                labelNoFileSelected.Visible = true;
            }
            else
            { checkBoxDrawUsingTexture.Text = String.Format("Apply texture bitmap ({0})", System.IO.Path.GetFileName(value));
                // Image.FromFile raises OutOfMemoryException for a file that is not a valid image
                // format. That case and a missing file both leave the checkbox disabled and the
                // previous preview in place. Any other exception reaches the caller.
                try
                {   Image image = Image.FromFile(value);
                    // Images larger than the 128x128 box are shrunk to exactly its size; the
                    // aspect ratio is not kept.
                    if(image.Width > pictureBoxTexture.Width || image.Height > pictureBoxTexture.Height)
                        image = image.GetThumbnailImage(pictureBoxTexture.Width, pictureBoxTexture.Height, null, IntPtr.Zero);
                    // For example, a 256x64 bitmap is wider than 128, so it is shown as 128x128,
                    // while a 100x100 bitmap is shown unchanged.
                    pictureBoxTexture.Image = image;
                    checkBoxDrawUsingTexture.Enabled = true;
                    labelNoFileSelected.Visible = false;
                }catch(System.IO.FileNotFoundException)
                { checkBoxDrawUsingTexture.Enabled = false;
                  labelNoFileSelected.Visible = true;
                }catch(OutOfMemoryException)
                { checkBoxDrawUsingTexture.Enabled = false;
                  labelNoFileSelected.Visible = true;
                }
            }
          }
        }

        #region Control properties
        /// <summary>
        /// The background colour and corner style apply to the single panel, and reading either
        /// property returns the panel's value.
        /// </summary>
        public Color PanelBackColor
        {
            get { return extendedPanelTexture.BackColor; }
            set
            { extendedPanelTexture.BackColor = value;
            }
        }

        public ExtendedPanel.CornerStyle PanelCornerStyle
        {
            get { return extendedPanelTexture.CornerStyle; }
            set
            { extendedPanelTexture.CornerStyle = value;
            }
        }
        #endregion

        /// <summary>
        /// Only the TEXTUREFILE command is sent, with no argument; this control neither picks nor
        /// loads a file here.
        /// </summary>
        private void buttonOpenTextureFile_Click(object sender, EventArgs e)
        {
            Trigger(CommandsAndStates.TEXTUREFILE);
        }

        private void checkBoxDrawUsingTexture_CheckedChanged(object sender, EventArgs e)
        {
            // IsEnabled suppresses the echo while Init sets the checkbox programmatically.
            if (IsEnabled())
                Trigger(CommandsAndStates.TEXTURE, checkBoxDrawUsingTexture.Checked);
        }

        #region Clean up
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when disposing is true; the child controls are released
            // through base.Dispose.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.extendedPanelTexture = new ExtendedPanel.ExtendedPanel();
            this.labelNoFileSelected = new System.Windows.Forms.Label();
            this.pictureBoxTexture = new System.Windows.Forms.PictureBox();
            this.checkBoxDrawUsingTexture = new System.Windows.Forms.CheckBox();
            this.labelTexture = new System.Windows.Forms.Label();
            this.buttonOpenTextureFile = new System.Windows.Forms.Button();
            this.extendedPanelTexture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTexture)).BeginInit();
            this.SuspendLayout();
            // 
            // extendedPanelTexture
            // 
            this.extendedPanelTexture.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelTexture.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelTexture.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelTexture.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelTexture.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelTexture.Controls.Add(this.labelNoFileSelected);
            this.extendedPanelTexture.Controls.Add(this.pictureBoxTexture);
            this.extendedPanelTexture.Controls.Add(this.checkBoxDrawUsingTexture);
            this.extendedPanelTexture.Controls.Add(this.labelTexture);
            this.extendedPanelTexture.Controls.Add(this.buttonOpenTextureFile);
            this.extendedPanelTexture.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelTexture.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelTexture.Location = new System.Drawing.Point(16, 16);
            this.extendedPanelTexture.Name = "extendedPanelTexture";
            this.extendedPanelTexture.ShowCaption = false;
            this.extendedPanelTexture.Size = new System.Drawing.Size(264, 223);
            this.extendedPanelTexture.TabIndex = 2;
            // 
            // labelNoFileSelected
            // 
            this.labelNoFileSelected.AutoSize = true;
            this.labelNoFileSelected.Location = new System.Drawing.Point(130, 85);
            this.labelNoFileSelected.Name = "labelNoFileSelected";
            this.labelNoFileSelected.Size = new System.Drawing.Size(86, 13);
            this.labelNoFileSelected.TabIndex = 4;
            this.labelNoFileSelected.Text = "(No file selected)";
            // 
            // pictureBoxTexture
            // 
            this.pictureBoxTexture.InitialImage = null;
            this.pictureBoxTexture.Location = new System.Drawing.Point(121, 80);
            this.pictureBoxTexture.Name = "pictureBoxTexture";
            this.pictureBoxTexture.Size = new System.Drawing.Size(128, 128);
            this.pictureBoxTexture.TabIndex = 3;
            this.pictureBoxTexture.TabStop = false;
            // 
            // checkBoxDrawUsingTexture
            // 
            this.checkBoxDrawUsingTexture.Location = new System.Drawing.Point(20, 40);
            this.checkBoxDrawUsingTexture.Name = "checkBoxDrawUsingTexture";
            this.checkBoxDrawUsingTexture.Size = new System.Drawing.Size(242, 17);
            this.checkBoxDrawUsingTexture.TabIndex = 2;
            this.checkBoxDrawUsingTexture.Text = "Apply texture bitmap";
            this.checkBoxDrawUsingTexture.UseVisualStyleBackColor = true;
            this.checkBoxDrawUsingTexture.CheckedChanged += new System.EventHandler(this.checkBoxDrawUsingTexture_CheckedChanged);
            // 
            // labelTexture
            // 
            this.labelTexture.AutoSize = true;
            this.labelTexture.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTexture.Location = new System.Drawing.Point(16, 16);
            this.labelTexture.Name = "labelTexture";
            this.labelTexture.Size = new System.Drawing.Size(62, 15);
            this.labelTexture.TabIndex = 0;
            this.labelTexture.Text = "Textures";
            // 
            // buttonOpenTextureFile
            // 
            this.buttonOpenTextureFile.Image = global::SimLink.Properties.Resources.openHS;
            this.buttonOpenTextureFile.Location = new System.Drawing.Point(40, 80);
            this.buttonOpenTextureFile.Name = "buttonOpenTextureFile";
            this.buttonOpenTextureFile.Size = new System.Drawing.Size(75, 23);
            this.buttonOpenTextureFile.TabIndex = 1;
            this.buttonOpenTextureFile.UseVisualStyleBackColor = true;
            this.buttonOpenTextureFile.Click += new System.EventHandler(this.buttonOpenTextureFile_Click);
            // 
            // TextureControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.extendedPanelTexture);
            this.Name = "TextureControl";
            this.extendedPanelTexture.ResumeLayout(false);
            this.extendedPanelTexture.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTexture)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
