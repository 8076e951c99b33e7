/*
 * Collects an issuer name and an error description from the user and checks them. It then exports
 * the currently open simulation model to a temporary file and mails that file, with a short text
 * summary, to a support address. The constructor stores the model info and fills in placeholder
 * text. Clicking the send button validates the fields and only then calls SendMail, which handles
 * the export, the mail and the temp-file cleanup, and shows each failure in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;
using SyvoLia.Core;

namespace MineSimulator.Dialog_boxes
{
    public partial class RequestSupportForm : Form
    {
        /// <summary>
        /// Model info passed to the constructor; SendMail reads its ModelData and SaveInfo for the
        /// export.
        /// </summary>
        protected SimulationModelInfo ModelInfo;

        public RequestSupportForm(SimulationModelInfo modelInfo)
        {
            InitializeComponent();
            ModelInfo = modelInfo;
            // Init must run after InitializeComponent, because it writes into controls that method
            // creates.
            Init();
         }

        private void Init()
        {
            Icon = MineSim.MainIcon;
            labelDate.Text = string.Format("Date: {0}", DateTime.Today.ToShortDateString());
            // buttonOK_Click treats this placeholder as an empty name, so the user has to replace
            // it.
            textBoxIssuerName.Text = MineSim.RequestSupportForm_IssuerText;
        }

        private void SendMail(string issuer, string errorDescription)
        {
                      try
            {
                // Save current simulation model as simfile to temp directory
                string baseTempFileName = System.IO.Path.GetTempFileName();
                // GetTempFileName creates an empty file at the base path, and the export writes to
                // a second path with the extension appended, so both files are deleted at the end.
                string tempSimFileName = baseTempFileName + ".sef";
                SimulationsAndGlobalsInfo saveInfo = new SimulationsAndGlobalsInfo();
                saveInfo.SimulationToSave = SimulationsAndGlobalsInfo.SimulationToSaveEnum.HasModelFileData;
                string exportErrorMessage;
                if (!DataStorage.Instance.ExportSyvoLiaExportFile(
                                                                             saveInfo,
                                                                             ModelInfo.ModelData,
                                                                             ModelInfo.SaveInfo,
                                                                             tempSimFileName,
                                                                             null,
                                                                             out exportErrorMessage))
                {
                    // If the export fails, nothing is mailed and DialogResult is not set, so the
                    // dialog stays open.
                    System.Windows.Forms.MessageBox.Show("Error during export of current simulation model:" +
                                                        exportErrorMessage, "Model export error",
                                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    string mailText = string.Format("Issuer: {0}\nDate: {1}\nError description: {2}", issuer, DateTime.Today, errorDescription);
                    string sendMailErrorMessage;
                    if (!OutlookMail.SendMail("support@oremark.example", "Simulation",
                                            mailText,
                                            tempSimFileName, true, out sendMailErrorMessage))
                    {
                        System.Windows.Forms.MessageBox.Show("Error during send mail:" +
                                                            sendMailErrorMessage, "Send mail error",
                                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Setting DialogResult closes a modally shown dialog; this runs after the send
                    // attempt whether or not SendMail reported success.
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                // Cleanup runs after either branch, but an exception thrown earlier jumps straight
                // to the catch and skips it.
                if (System.IO.File.Exists(tempSimFileName))
                {
                    System.IO.File.Delete(tempSimFileName);
                }
                if (System.IO.File.Exists(baseTempFileName))
                {
                    System.IO.File.Delete(baseTempFileName);
                }

            }
            catch (Exception ex)
            {
                    // Any exception from the export, the mail or the deletion ends up here, and
                    // DialogResult is left unchanged.
                    System.Windows.Forms.MessageBox.Show("Error when sending email: " +
                                            ex.Message, "Send mail",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string errorText = "";
            string issuer = textBoxIssuerName.Text;
            // An issuer that is empty, or still equal to the placeholder from Init, counts as
            // missing.
            if (string.IsNullOrEmpty(issuer) || issuer == MineSim.RequestSupportForm_IssuerText)
            {
                errorText = "Please fill in issuer name\n";
            }
            string errorDescription = textBoxErrorDescription.Text;
            if (string.IsNullOrEmpty(errorDescription))
            {
                errorText += "Please fill in error description.";
            }
            // Messages accumulate, so if both fields are empty the box reads "Error in form:Please
            // fill in issuer name" followed by a newline and "Please fill in error description."
            if (errorText != "")
            {
                System.Windows.Forms.MessageBox.Show("Error in form:" + errorText, "Request support", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            
            // Reached only when both fields have passed the checks above.
            SendMail(issuer, errorDescription);
        }


    }
}
