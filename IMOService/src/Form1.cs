/*
 * Builds, in code, a modal dialog with two tabs: server connection fields and a grid that pairs
 * each active simulation vehicle with server equipment. GetRibbonGroup creates, once, a ribbon
 * group whose two buttons call ShowSettings with the tab to open. ShowSettings refills every field
 * from IMOSettings and the plug-in and fills the grid from the plug-in's vehicle links. It then
 * shows the dialog and, only on OK, writes the values back, re-pairs the links, saves through the
 * plug-in and restarts its server communication. The same form instance serves each opening.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace IMOService
{
    /// <summary>
    /// Settings form of the IMO plug-in: server address, credentials, time synchronization and
    /// the pairing of simulation vehicles with IMO equipment. Its ribbon group opens it.
    /// </summary>
    public class Form1 : Form
    {
        private WorkManagement Plugin;
        private RibbonGroup ribbonGroup;
        private TabControl tabControl = new TabControl();
        private TextBox addressBox = new TextBox();
        private CheckBox authenticationBox = new CheckBox();
        private TextBox userBox = new TextBox();
        private TextBox passwordBox = new TextBox();
        private NumericUpDown timeSyncBox = new NumericUpDown();
        private NumericUpDown wallClockBox = new NumericUpDown();
        private NumericUpDown delayBox = new NumericUpDown();
        private CheckBox showErrorBox = new CheckBox();
        private Label statusLabel = new Label();
        private DataGridView vehicleGrid = new DataGridView();
        /// <summary>
        /// Its items are rebuilt on each FillVehicles call; a cell value must be one of them.
        /// </summary>
        private DataGridViewComboBoxColumn equipmentColumn = new DataGridViewComboBoxColumn();

        public Form1(WorkManagement plugin)
        {
            Plugin = plugin;
            Text = plugin.Name;
            Size = new Size(520, 420);
            StartPosition = FormStartPosition.CenterParent;

            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            AddRow(table, "Server address", addressBox);
            AddRow(table, "Authentication required", authenticationBox);
            AddRow(table, "User name", userBox);
            passwordBox.UseSystemPasswordChar = true;
            AddRow(table, "Password", passwordBox);
            // NumericUpDown defaults to a maximum of 100, so without this, assigning the default
            // time sync interval of 600 in ShowSettings would throw.
            timeSyncBox.Maximum = wallClockBox.Maximum = delayBox.Maximum = 1000000;
            AddRow(table, "Time sync interval (s)", timeSyncBox);
            AddRow(table, "Wall clock interval (s)", wallClockBox);
            AddRow(table, "Delay after start/finish task (ms)", delayBox);
            AddRow(table, "Show message after server error", showErrorBox);
            statusLabel.AutoSize = true;
            table.Controls.Add(statusLabel);
            table.SetColumnSpan(statusLabel, 2);

            vehicleGrid.Dock = DockStyle.Fill;
            // Rows come only from FillVehicles, each tagged with its vehicle ID.
            vehicleGrid.AllowUserToAddRows = vehicleGrid.AllowUserToDeleteRows = false;
            vehicleGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            vehicleGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Vehicle", ReadOnly = true });
            equipmentColumn.HeaderText = "IMO equipment";
            vehicleGrid.Columns.Add(equipmentColumn);

            TabPage serverPage = new TabPage("Server");
            serverPage.Controls.Add(table);
            TabPage vehiclePage = new TabPage("Vehicles");
            vehiclePage.Controls.Add(vehicleGrid);
            tabControl.Dock = DockStyle.Fill;
            tabControl.TabPages.Add(serverPage);
            tabControl.TabPages.Add(vehiclePage);

            // Buttons with a DialogResult close the modal dialog with that result; AcceptButton
            // and CancelButton bind Enter and Esc to them.
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.Add(tabControl);
            Controls.Add(buttons);
        }

        /// <summary>
        /// The plug-in's ribbon group: Settings and Match Vehicle open this form.
        /// </summary>
        public object GetRibbonGroup()
        {
            // Built once, so repeated calls do not add the buttons or their handlers twice.
            if (ribbonGroup == null)
            {
                ribbonGroup = new RibbonGroup();
                ribbonGroup.Text = "DRAVEVIO";
                RibbonButton settingsButton = new RibbonButton();
                settingsButton.Text = "Settings";
                // 0 opens the Server tab and 1 the Vehicles tab, following the order in which the
                // pages were added.
                settingsButton.Click += (s, e) => ShowSettings(0);
                RibbonButton matchButton = new RibbonButton();
                matchButton.Text = "Match Vehicle";
                matchButton.Click += (s, e) => ShowSettings(1);
                ribbonGroup.Items.Add(settingsButton);
                ribbonGroup.Items.Add(matchButton);
            }
            return ribbonGroup;
        }

        private static void AddRow(TableLayoutPanel table, string text, Control control)
        {
            control.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        /// <summary>
        /// Shows the form on the given tab and takes over what the user accepts.
        /// </summary>
        private void ShowSettings(int tabIndex)
        {
            // The plug-in's current address wins; the stored one fills in when the plug-in has
            // none.
            addressBox.Text = Plugin.ServerBaseAddress ?? IMOSettings.Default.BaseAddress;
            authenticationBox.Checked = IMOSettings.Default.AuthenticationRequired;
            userBox.Text = IMOSettings.Default.UserName;
            // The stored password is encrypted and never shown; if the box is left empty, the
            // stored one is kept on OK.
            passwordBox.Text = "";
            timeSyncBox.Value = IMOSettings.Default.TimeSyncInterval;
            wallClockBox.Value = IMOSettings.Default.WallClockInterval;
            delayBox.Value = Plugin.settings.DelayAfterEachStartOrFinishTaskCall;
            showErrorBox.Checked = Plugin.settings.ShowMessageAfterServerError;
            statusLabel.Text = Plugin.StatusDescription;

            List<LinkInfo> links;
            // Without a connection no links come back: the grid then lists the vehicles with only
            // an empty equipment choice, and no links are saved.
            if (Plugin.GetVehicleLinks(out links) != WorkManagement.DataStateEnum.Ok)
                links = new List<LinkInfo>();
            FillVehicles(links);

            tabControl.SelectedIndex = tabIndex;
            // Cancel or closing the window discards every edit.
            if (ShowDialog() != DialogResult.OK)
                return;

            IMOSettings.Default.BaseAddress = addressBox.Text.Trim();
            IMOSettings.Default.AuthenticationRequired = authenticationBox.Checked;
            IMOSettings.Default.UserName = userBox.Text;
            // Only a typed password replaces the stored cipher text.
            if (passwordBox.Text.Length > 0)
                IMOSettings.Default.Password = Crypto.StringCipher.Encrypt(passwordBox.Text, "PASSPHRASE_PLACEHOLDER");
            IMOSettings.Default.TimeSyncInterval = (int)timeSyncBox.Value;
            IMOSettings.Default.WallClockInterval = (int)wallClockBox.Value;
            IMOSettings.Default.Save();
            Plugin.settings.DelayAfterEachStartOrFinishTaskCall = (int)delayBox.Value;
            Plugin.settings.ShowMessageAfterServerError = showErrorBox.Checked;
            // Set after the user settings are saved, so the communication restart below uses the
            // new address.
            Plugin.ServerBaseAddress = IMOSettings.Default.BaseAddress;

            // All pairings are cleared first, so equipment picked in no row ends up unpaired.
            foreach (LinkInfo li in links)
                li.SyvoLiaID = Guid.Empty;
            foreach (DataGridViewRow row in vehicleGrid.Rows)
            {
                // Matched by equipment name; if two rows pick the same equipment, the vehicle of
                // the later row keeps it.
                LinkInfo li = links.FirstOrDefault(o => o.ImoName == (string)row.Cells[1].Value);
                if (li != null)
                    li.SyvoLiaID = (Guid)row.Tag;
            }

            string error;
            // Dirty also makes the plug-in save both blobs again when it closes.
            Plugin.Dirty = true;
            // Links are saved only when there are any; a failing settings save skips the links
            // save, and the error text is shown.
            if (!Plugin.SaveData(WorkManagement.SettingTypeEnum.Settings, out error) || (links.Count > 0 && !Plugin.SaveData(WorkManagement.SettingTypeEnum.VehicleLinks, out error)))
                MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Restarts only from the None or Failure state, so a connected plug-in keeps its
            // connection.
            Plugin.StartServerCommunication();
        }

        /// <summary>
        /// One row per active simulation vehicle; the combo lists the IMO equipment.
        /// </summary>
        private void FillVehicles(List<LinkInfo> links)
        {
            vehicleGrid.Rows.Clear();
            equipmentColumn.Items.Clear();
            // The empty first item lets a row carry no equipment.
            equipmentColumn.Items.Add("");
            foreach (LinkInfo li in links.Where(o => o.ImoName != null))
                equipmentColumn.Items.Add(li.ImoName);

            if (Plugin.ModelData == null)
                return;
            // Only active vehicles get a row; the second cell shows the equipment currently paired
            // with the vehicle's ID, or stays empty.
            foreach (var veh in Plugin.ModelData.Vehicles.Cast<SyvoLia.Baseclasses.MineVehicle>().Where(o => o.IsActive))
            {
                LinkInfo li = links.FirstOrDefault(o => o.SyvoLiaID == veh.ID);
                int index = vehicleGrid.Rows.Add(veh.Name, li == null || li.ImoName == null ? "" : li.ImoName);
                vehicleGrid.Rows[index].Tag = veh.ID;
            }
        }
    }
}
