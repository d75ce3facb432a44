using System;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using IXDELOR.Properties;

namespace IXDELOR
{
    /// <summary>
    /// Edits the user's elements in place (DAL.userDB.UserElements); the command saves them on OK and
    /// rolls them back otherwise.
    /// </summary>
    internal partial class Form7_UserElements : Form
    {
        CultureInfo prevCulture;

        public Form7_UserElements()
        {
            prevCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
            InitializeComponent();

            DataTable headings = DAL.myDataSet.Tables["specification_headings"];
            col_heading.ValueMember = "id";
            col_heading.DisplayMember = DAL.GetLocalizedColumnName("heading", headings);
            col_heading.DataSource = headings;
            dataGridView1.DataSource = DAL.userDB.UserElements;
        }

        /// <summary>
        /// A row without an id or a name is refused: the id is the table's key and the name is what the
        /// specification shows.
        /// </summary>
        private void dataGridView1_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewRow row = dataGridView1.Rows[e.RowIndex];
            if (row.IsNewRow) return;
            bool empty = String.IsNullOrWhiteSpace(row.Cells[col_id.Index].Value as string)
                || String.IsNullOrWhiteSpace(row.Cells[col_name.Index].Value as string);
            row.ErrorText = empty ? Res_Strings.columnDescriptionIsEmpty : String.Empty;
            e.Cancel = empty;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The row being edited is put into the table before the command accepts the changes.
            BindingContext[dataGridView1.DataSource].EndCurrentEdit();
            DialogResult = DialogResult.OK;
        }

        private void Form7_UserElements_FormClosed(object sender, FormClosedEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = prevCulture;
        }
    }
}
