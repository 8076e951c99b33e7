namespace PelviNor
{
    partial class ImageControl
    {
		/// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.colourButton = new Extensions.ColourButton();
			this.SuspendLayout();
			// 
			// colourButton
			// 
			this.colourButton.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.colourButton.Location = new System.Drawing.Point(33, 45);
			this.colourButton.Name = "colourButton";
			this.colourButton.Size = new System.Drawing.Size(75, 23);
			this.colourButton.TabIndex = 0;
			this.colourButton.Text = "Colour";
			this.colourButton.UseVisualStyleBackColor = true;
			this.colourButton.Click += new System.EventHandler(this.colourButton_Click);
			// 
			// ImageControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.colourButton);
			this.Name = "ImageControl";
			this.ResumeLayout(false);
		}
		private Extensions.ColourButton colourButton;
        #endregion
    }
}
