namespace MineSimulator.Property_boxes
{
    partial class RecipientAvailability
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipientAvailability));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.availabilityForTonnage = new MineSimulator.Controls.AvailabilityForLocationControl();
            this.screenPropertiesControl1 = new MineSimulator.Controls.ScreenPropertiesControl();
            this.availabilityForTimeBetweenFailure = new MineSimulator.Controls.AvailabilityForLocationControl();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.availabilityForTimeBetweenFailure);
            this.panelMain.Controls.Add(this.screenPropertiesControl1);
            this.panelMain.Controls.Add(this.availabilityForTonnage);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // availabilityForTonnage
            // 
            this.availabilityForTonnage.EnableCaption = "Use availability for tonnage";
            this.availabilityForTonnage.Location = new System.Drawing.Point(17, 3);
            this.availabilityForTonnage.Name = "availabilityForTonnage";
            this.availabilityForTonnage.Size = new System.Drawing.Size(232, 77);
            this.availabilityForTonnage.TabIndex = 40;
            this.availabilityForTonnage.ValueBasisDefaultAsTonnage = true;
            // 
            // screenPropertiesControl1
            // 
            this.screenPropertiesControl1.Location = new System.Drawing.Point(17, 164);
            this.screenPropertiesControl1.Name = "screenPropertiesControl1";
            this.screenPropertiesControl1.Size = new System.Drawing.Size(232, 118);
            this.screenPropertiesControl1.TabIndex = 41;
            // 
            // availabilityForTimeBetweenFailure
            // 
            this.availabilityForTimeBetweenFailure.EnableCaption = "Use availability for time between failure";
            this.availabilityForTimeBetweenFailure.Location = new System.Drawing.Point(17, 86);
            this.availabilityForTimeBetweenFailure.Name = "availabilityForTimeBetweenFailure";
            this.availabilityForTimeBetweenFailure.Size = new System.Drawing.Size(232, 77);
            this.availabilityForTimeBetweenFailure.TabIndex = 42;
            this.availabilityForTimeBetweenFailure.ValueBasisDefaultAsTonnage = false;
            // 
            // RecipientAvailability
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RecipientAvailability";
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
        private Controls.AvailabilityForLocationControl availabilityForTonnage;
        private Controls.ScreenPropertiesControl screenPropertiesControl1;
        private Controls.AvailabilityForLocationControl availabilityForTimeBetweenFailure;
    }
}
