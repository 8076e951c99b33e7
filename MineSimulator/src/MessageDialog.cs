/*
 * Shows a modal message box drawn by the program itself: the text is wrapped, the form is sized to
 * fit it, and then buttons and an optional icon are added before ShowDialog. The two short Show
 * overloads forward to the full one with fixed buttons and icons. Each button's click handler sets
 * DialogResult, which closes the modal form, and Show returns that result. The sizing depends on
 * the designer layout: a 56-pixel icon panel on the left, a text panel filling the rest, and a
 * 32-pixel button panel at the bottom.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator
{
	public class MessageDialog : System.Windows.Forms.Form
	{
        #region Implementation
        /// <summary>
        /// MessageBoxIcon.None goes to the default branch of the icon switch, which hides the left
        /// icon panel.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, String text)
        {
            return Show(owner, text, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// Information is the same enum value as Asterisk, so this overload shows the second image
        /// of the image list.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, String text, String caption)
        {
            return Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Builds a new dialog on each call. The order matters: the text is wrapped first, then
        /// measured to size the form, then the buttons are centred on the final width, and only
        /// then is the dialog shown.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            MessageDialog md = new MessageDialog();
            int xPos = 0;
            md.Text = caption;

            // Break lines that are longer than the maximum at their spaces.
            int s = 0;
            int p = 0;
            int mp = 0;
            int max = 70;
            // Each pass checks the line from s up to the next newline p. Only text followed by a
            // newline is checked, and the loop stops at once if the first newline found is at
            // index 0, because IndexOf must return more than 0.
            while ((p = text.IndexOf("\n", s)) > 0)
            {
                if (p - s > max)
                {
                    // Search for spaces in this while
                    mp = s;
                    int tmp = 0;
                    // Spaces are searched only inside the current line (count p - mp). Example: a
                    // line starting at s = 0 with spaces at 30, 60 and 75 gets a newline inserted
                    // at 75, because 75 - 0 > 70, and s then moves past it so later spaces are
                    // measured from the new line start.
                    while ((tmp = text.IndexOf(" ", mp, p - mp)) > 0)
                    {
                        if (tmp - s > 70)
                        {
                            // Inserts a newline character at this space when the line has grown too long.
                            text = text.Insert(tmp, "\n");
                            s = tmp + 1;
                        }
                        mp = tmp + 1;
                    }
                }
                s = p + 1;
            }

            // Create the message.
            Graphics gr = md.CreateGraphics();
            // MeasureString gives the size of the text after the manual breaks above; 5 pixels of
            // width and one extra line height plus 5 are added as margin.
            Size s2 = gr.MeasureString(text, md.labelText.Font).ToSize();
            s2.Width += 5;
            s2.Height += (int)md.labelText.Font.GetHeight() + 5;
            // The form grows when the measured text, placed at the label's offset, wouldn't fit in
            // the right panel.
            if (s2.Width + md.labelText.Location.X > md.panelRight.Width)
            {
                md.Width += (s2.Width - md.panelRight.Width) + md.labelText.Location.X + 5;
            }
            if (s2.Height + md.labelText.Location.Y > md.panelRight.ClientSize.Height)
            {
                md.Height += (s2.Height - md.panelRight.Height) + md.labelText.Location.Y + 5;
            }
            md.labelText.Text = text;
            md.labelText.Size = s2;

            // Above MaxWidth the label wraps at a fixed width. Example: with the icon shown, the
            // form becomes 700 + 56 + 20 = 776 wide, and its height is the wrapped label height + 32
            // + 20 plus the title bar and borders.
            if (md.labelText.Width > md.MaxWidth)
            {
                md.Width = md.MaxWidth + md.panelLeft.Width + 20;
                md.labelText.AutoSize = false;
                md.labelText.Width = md.MaxWidth;
                md.labelText.Height = gr.MeasureString(text, md.labelText.Font, md.MaxWidth).ToSize().Height + (int)md.labelText.Font.GetHeight() + 5;
                md.Height = md.labelText.Height + md.panelButtons.Height + 20 + (md.Height - md.ClientSize.Height);
            }
            else
            {
                md.Width = md.labelText.Width + md.panelLeft.Width + 20;
            }

            // Buttons are centred on xPos, which is half the form width, or 140 (half of the
            // 280-pixel minimum width) when the computed width is below the minimum, since the
            // form can't be narrower than MinimumSize.
            if (md.Width < md.MinimumSize.Width)
            {
                xPos = 140;
            }
            else
            {
                xPos = md.Width / 2;
            }

            Button okBtn, cancelBtn, yesBtn, noBtn;
            // Buttons are 72 pixels wide with 10 pixels between neighbours, centred on xPos.
            // Example with xPos = 200: OK alone starts at 164; OK and Cancel start at 123 and 205;
            // Yes, No and Cancel start at 82, 164 and 246. Only these four button sets add
            // buttons.
            switch (buttons)
            { 
                case MessageBoxButtons.OK:
                    okBtn = new Button();
                    // When MainForm.rm is set, the caption comes from the MineSim resources;
                    // otherwise the English literal is used. Every button below makes the same
                    // choice.
                    if (MainForm.rm != null)
                    {
                        okBtn.Text = MineSim.General_OK_Text;
                    }
                    else
                    {
                        okBtn.Text = "OK";
                    }
                    okBtn.Size = new System.Drawing.Size(72, 22);
                    okBtn.Location = new System.Drawing.Point(xPos - 36, 0);
                    okBtn.Click += new System.EventHandler(md.OK_Click);
                    md.panelButtons.Controls.Add(okBtn);
                    break;

                case MessageBoxButtons.OKCancel:
                    okBtn = new Button();
                    if (MainForm.rm != null)
                    {
                        okBtn.Text = MineSim.General_OK_Text;
                    }
                    else
                    {
                        okBtn.Text = "OK";
                    }
                    okBtn.Size = new System.Drawing.Size(72, 22);
                    okBtn.Location = new System.Drawing.Point(xPos - 36 - 36 - 5, 0);
                    okBtn.Click += new System.EventHandler(md.OK_Click);
                    md.panelButtons.Controls.Add(okBtn);

                    cancelBtn = new Button();
                    if (MainForm.rm != null)
                    {
                        cancelBtn.Text = MineSim.General_Cancel_Text;
                    }
                    else
                    {
                        cancelBtn.Text = "Cancel";
                    }
                    cancelBtn.Size = new System.Drawing.Size(72, 22);
                    cancelBtn.Location = new System.Drawing.Point(xPos + 5, 0);
                    cancelBtn.Click += new System.EventHandler(md.Cancel_Click);
                    md.panelButtons.Controls.Add(cancelBtn);
                    break;

                case MessageBoxButtons.YesNo:
                    yesBtn = new Button();
                    if (MainForm.rm != null)
                    {
                        yesBtn.Text = MineSim.General_Yes_Text;
                    }
                    else
                    {
                        yesBtn.Text = "Yes";
                    }
                    yesBtn.Size = new System.Drawing.Size(72, 22);
                    yesBtn.Location = new System.Drawing.Point(xPos - 36 - 36 - 5, 0);
                    yesBtn.Click += new System.EventHandler(md.Yes_Click);
                    md.panelButtons.Controls.Add(yesBtn);

                    noBtn = new Button();
                    if (MainForm.rm != null)
                    {
                        noBtn.Text = MineSim.General_NO_Text;
                    }
                    else
                    {
                        noBtn.Text = "No";
                    }
                    noBtn.Size = new System.Drawing.Size(72, 22);
                    noBtn.Location = new System.Drawing.Point(xPos + 5, 0);
                    noBtn.Click += new System.EventHandler(md.No_Click);
                    md.panelButtons.Controls.Add(noBtn);
                    break;

                case MessageBoxButtons.YesNoCancel:
                    yesBtn = new Button();
                    if (MainForm.rm != null)
                    {
                        yesBtn.Text = MineSim.General_Yes_Text;
                    }
                    else
                    {
                        yesBtn.Text = "Yes";
                    }
                    yesBtn.Size = new System.Drawing.Size(72, 22);
                    yesBtn.Location = new System.Drawing.Point(xPos - 36 - 36 - 5 - 5 - 36, 0);
                    yesBtn.Click += new System.EventHandler(md.Yes_Click);
                    md.panelButtons.Controls.Add(yesBtn);

                    noBtn = new Button();
                    if (MainForm.rm != null)
                    {
                        noBtn.Text = MineSim.General_NO_Text;
                    }
                    else
                    {
                        noBtn.Text = "No";
                    }
                    noBtn.Size = new System.Drawing.Size(72, 22);
                    noBtn.Location = new System.Drawing.Point(xPos - 36, 0);
                    noBtn.Click += new System.EventHandler(md.No_Click);
                    md.panelButtons.Controls.Add(noBtn);

                    cancelBtn = new Button();
                    if (MainForm.rm != null)
                    {
                        cancelBtn.Text = MineSim.General_Cancel_Text;
                    }
                    else
                    {
                        cancelBtn.Text = "Cancel";
                    }
                    cancelBtn.Size = new System.Drawing.Size(72, 22);
                    cancelBtn.Location = new System.Drawing.Point(xPos + 36 + 5 + 5, 0);
                    cancelBtn.Click += new System.EventHandler(md.Cancel_Click);
                    md.panelButtons.Controls.Add(cancelBtn);
                    break;
            }

            // Exclamation, Asterisk, Question and Stop pick images 0 to 3. Warning, Information,
            // Hand and Error share values with these, so Warning shows image 0, Information image
            // 1, and Hand and Error image 3. Any other icon hides the left panel.
            switch (icon)
            { 
                case MessageBoxIcon.Exclamation:
                    md.pictureBox.Image = md.imageList.Images[0];
                    break;

                case MessageBoxIcon.Asterisk:
                    md.pictureBox.Image = md.imageList.Images[1];
                    break;

                case MessageBoxIcon.Question:
                    md.pictureBox.Image = md.imageList.Images[2];
                    break;

                case MessageBoxIcon.Stop:
                    md.pictureBox.Image = md.imageList.Images[3];
                    break;

                default:
                    md.panelLeft.Visible = false;
                    break;
            }

            md.ShowDialog(owner);

            // Closing the dialog with the title-bar close button gives Cancel, as with any modal
            // form.
            return md.DialogResult;
        }

        /// <summary>
        /// Setting DialogResult on the modal form ends ShowDialog in Show; the Cancel, Yes and No
        /// handlers work the same way.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void Yes_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
        }

        private void No_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
        }

        #region Construction and destruction

        public MessageDialog()
		{
			InitializeComponent();
        }
        #endregion
  #endregion

        #region Fields
        /// <summary>
        /// The widest the text label may get, in pixels; above it, Show wraps the text at this
        /// width and fixes the form width from it.
        /// </summary>
        private int MaxWidth = 700;
        #endregion

        #region Special
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Panel panelButtons;
        private System.ComponentModel.IContainer components;
        #region Dispose

        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
        }
        #endregion

        #region Designer code

        /// <summary>
        /// panelButtons docks at the bottom (32 pixels high), panelLeft docks on the left (56
        /// pixels wide) with the icon, and panelRight fills the rest with 10 pixels of padding
        /// around labelText; Show uses these sizes. The image list is loaded from the form's
        /// resources, and its order gives the icon indexes used in Show.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MessageDialog));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.labelText = new System.Windows.Forms.Label();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.panelMain.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.DockPadding.Bottom = 8;
            this.panelButtons.Location = new System.Drawing.Point(0, 63);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(274, 32);
            this.panelButtons.TabIndex = 0;
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(34, 34);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.panelLeft);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(274, 63);
            this.panelMain.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.labelText);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.DockPadding.All = 10;
            this.panelRight.Location = new System.Drawing.Point(56, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(218, 63);
            this.panelRight.TabIndex = 1;
            // 
            // labelText
            // 
            this.labelText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelText.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelText.Location = new System.Drawing.Point(10, 10);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(198, 43);
            this.labelText.TabIndex = 0;
            this.labelText.Text = "label1";
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.pictureBox);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(56, 63);
            this.panelLeft.TabIndex = 0;
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(16, 16);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(32, 32);
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            // 
            // MessageDialog
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Dialog;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(274, 95);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(280, 120);
            this.Name = "MessageDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MessageDialog";
            this.panelMain.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
