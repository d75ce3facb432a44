using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using IXDELOR.Properties;

namespace IXDELOR
{
    /// <summary>
    /// Edits and saves the preferences; switches the catalogue between the local file and the server.
    /// </summary>
    internal partial class SettingsForm : Form
    {
        CultureInfo prevCulture;

        public SettingsForm()
        {
            prevCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
            InitializeComponent();
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            Preferences p = DAL.preferences;
            SelectLocationAndLang.FillLists(cb_Location, cb_Language);
            tb_UserDBFile.Text = p.UserDBFile;
            cb_UseDWGUnits.Checked = p.UseDWGUnits;
            nud_RoundingMode.Value = p.RoundingMode;
            nud_ConductorRoundingMode.Value = p.ConductorRoundingMode;
            nud_AdditionalPercent.Value = (decimal)p.AdditionalPercent;
            tb_ServerFileName.Text = p.ServerFileName;
            cb_Location.SelectedValue = p.Location;
            cb_Language.SelectedValue = p.Culture.Name;
            cb_ServerMode.Checked = !DAL.localMode;
        }

        private void btn_Browse_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.FileName = tb_UserDBFile.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK) tb_UserDBFile.Text = dlg.FileName;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Preferences p = DAL.preferences;
            // The server address is built once when the program starts, and the palettes keep the
            // language they were built in.
            bool restart = p.ServerFileName != tb_ServerFileName.Text || p.Culture.Name != (string)cb_Language.SelectedValue;
            // The user database is read with the catalogue, so both are loaded again.
            bool reload = p.UserDBFile != tb_UserDBFile.Text || DAL.localMode == cb_ServerMode.Checked;

            p.UserDBFile = tb_UserDBFile.Text;
            p.UseDWGUnits = cb_UseDWGUnits.Checked;
            p.RoundingMode = (int)nud_RoundingMode.Value;
            p.ConductorRoundingMode = (int)nud_ConductorRoundingMode.Value;
            p.AdditionalPercent = (double)nud_AdditionalPercent.Value;
            p.ServerFileName = tb_ServerFileName.Text;
            p.Location = (string)cb_Location.SelectedValue;
            p.CultureName = (string)cb_Language.SelectedValue;
            p.Save();

            if (reload) Reload();
            if (restart)
                MessageBox.Show(Res_Strings.mess_restartToSave, Res_Strings.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Loads the catalogue from the chosen source; a failed server load falls back to the local file.
        /// </summary>
        private void Reload()
        {
            DAL.localMode = !cb_ServerMode.Checked;
            Commands.LoadDataIfNeeded(true);
        }

        private void SettingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = prevCulture;
        }
    }
}
