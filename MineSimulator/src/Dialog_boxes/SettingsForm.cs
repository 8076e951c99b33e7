/*
 * Builds five labelled rows through AddRow, fills them from the settings loaded under
 * DataStorage.RegistryRoot, and on OK writes a new DatabaseSettings back to that same place. The
 * caller reads Dirty to decide whether the database has to be reopened. Dirty is set when the
 * database name differs from the user setting DatabaseLocation, or when DataStorage.Instance is
 * not yet initialized.
 */
using System;
using System.Windows.Forms;
using SimDataStorage;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// Chooses the database. OK saves the choice in the registry and the user settings; the
    /// main window then closes the models and opens the new database.
    /// </summary>
    public class SettingsForm : OkCancelForm
    {
        public bool Dirty = false;
        private ComboBox comboBoxType;
        private TextBox textBoxServer;
        private TextBox textBoxDatabase;
        private TextBox textBoxUser;
        private TextBox textBoxPassword;

        public SettingsForm()
            : base("Database", 400, 150)
        {
            comboBoxType = AddRow("Database type", new ComboBox(), 0);
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxType.Items.AddRange(new object[] { DataStorage.DatabaseSettings.DatabaseTypeEnum.MySQL,
                DataStorage.DatabaseSettings.DatabaseTypeEnum.MsSQL, DataStorage.DatabaseSettings.DatabaseTypeEnum.Access });
            textBoxServer = AddRow("Server", new TextBox(), 1);
            textBoxDatabase = AddRow("Database (file for Access)", new TextBox(), 2);
            textBoxUser = AddRow("User", new TextBox(), 3);
            textBoxPassword = AddRow("Password", new TextBox(), 4);
            textBoxPassword.UseSystemPasswordChar = true;

            DataStorage.DatabaseSettings current = DataStorage.LoadDatabaseSettings(DataStorage.RegistryRoot);
            comboBoxType.SelectedItem = current.DatabaseType;
            // A stored type that is not one of the three listed items leaves no selection, so the
            // first entry, MySQL, is chosen instead.
            if (comboBoxType.SelectedIndex < 0)
                comboBoxType.SelectedIndex = 0;
            // Missing stored values show as empty boxes, except the server, which gets a local
            // default.
            textBoxServer.Text = current.Server ?? "127.0.0.1";
            textBoxDatabase.Text = current.DataBase ?? "";
            textBoxUser.Text = current.User ?? "";
            textBoxPassword.Text = current.Pwd ?? "";
        }

        protected override bool Accept()
        {
            // Only the database is required; server, user and password may be left empty.
            if (textBoxDatabase.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "A database must be given.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // Server and database are trimmed, while user and password are kept exactly as typed.
            DataStorage.DatabaseSettings settings = new DataStorage.DatabaseSettings((DataStorage.DatabaseSettings.DatabaseTypeEnum)comboBoxType.SelectedItem,
                0, textBoxServer.Text.Trim(), textBoxDatabase.Text.Trim(), textBoxUser.Text, textBoxPassword.Text);
            DataStorage.SaveDatabaseSettings(DataStorage.RegistryRoot, settings);
            // This must run before DatabaseLocation is overwritten on the next line; in the other
            // order the name would always match and only the Initialized check could set Dirty.
            Dirty = settings.DataBase != SyvoLiaSettings.Default.DatabaseLocation || !DataStorage.Instance.Initialized;
            SyvoLiaSettings.Default.DatabaseLocation = settings.DataBase;
            SyvoLiaSettings.Default.Save();
            return true;
        }
    }
}
