using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace IXDELOR
{
    /// <summary>
    /// First-run choice of the location (the catalogue's locations) and the language; CheckPref
    /// stores both in the preferences on OK.
    /// </summary>
    internal partial class SelectLocationAndLang : Form
    {
        CultureInfo prevCulture;

        public string LocationParam { get; private set; }
        public string CultureNameParam { get; private set; }

        public SelectLocationAndLang()
        {
            prevCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
            InitializeComponent();
        }

        /// <summary>
        /// Lists the locations by their codes (the suppliers' columns and the code_ suffixes) and the
        /// languages the catalogue carries: Russian in the base columns, any other as the suffix of a
        /// longName_xx column. Shared with SettingsForm.
        /// </summary>
        internal static void FillLists(ComboBox locations, ComboBox languages)
        {
            DataTable table = DAL.myDataSet.Tables["locations"];
            locations.DisplayMember = DAL.GetLocalizedColumnName("location", table);
            locations.ValueMember = "id_location";
            locations.DataSource = table;

            languages.DisplayMember = "NativeName";
            languages.ValueMember = "Name";
            languages.DataSource = new[] { "ru" }
                .Concat(DAL.myDataSet.Tables["elements"].Columns.Cast<DataColumn>()
                    .Where(n => n.ColumnName.StartsWith("longName_")).Select(n => n.ColumnName.Substring(9)))
                .Select(n => CultureInfo.CreateSpecificCulture(n)).ToList();
        }

        private void SelectLocationAndLang_Load(object sender, EventArgs e)
        {
            FillLists(cb_Location, cb_Language);
            cb_Language.SelectedValue = DAL.preferences.Culture.Name;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            LocationParam = (string)cb_Location.SelectedValue;
            CultureNameParam = (string)cb_Language.SelectedValue;
        }

        private void SelectLocationAndLang_FormClosed(object sender, FormClosedEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = prevCulture;
        }
    }
}
