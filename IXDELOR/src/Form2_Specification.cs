using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IXDELOR.Properties;

namespace IXDELOR
{
    /// <summary>
    /// Shows the specification of the selected objects and exports it: as a table into the drawing,
    /// as an .xlsx or .odt file, and, for one pole, as the pole's technical description.
    /// </summary>
    internal partial class Form2_Specification : Form
    {
        CultureInfo prevCulture;
        BillOfMaterials bom;

        public Form2_Specification(BillOfMaterials bom)
        {
            prevCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
            InitializeComponent();
            this.bom = bom;
            btn_BOM.Visible = bom.OnePole;
        }

        /// <summary>
        /// Rows in the order the exports write them: a heading, its parts, then its sub-headings with
        /// their parts.
        /// </summary>
        private void Form2_Specification_Load(object sender, EventArgs e)
        {
            foreach (var h1 in bom.Headers.OrderBy(n => n.Order))
            {
                AddRows(h1, FontStyle.Bold | FontStyle.Underline);
                foreach (var h2 in h1.Headers.OrderBy(n => n.Order))
                {
                    AddRows(h2, FontStyle.Bold);
                }
            }
        }

        void AddRows(BillOfMaterials.Header header, FontStyle headerStyle)
        {
            var headerItem = listView1.Items.Add(header.Number);
            headerItem.SubItems.Add(header.Name);
            headerItem.Font = new Font(listView1.Font, headerStyle);
            foreach (var part in header.Parts.OrderBy(n => n.Key.ID_element))
            {
                listView1.Items.Add(new ListViewItem(new[] { part.Value, part.Key.LongName, part.Key.ID_element, part.Key.Code,
                    part.Key.Supplier, part.Key.Unit, part.Key.QuantityToString, part.Key.WeightToString, part.Key.Comment }));
            }
        }

        // The dialog is closed before the point prompt so the user can pick in the drawing.
        private void btn_dwg_Click(object sender, EventArgs e)
        {
            Close();
            ExportToAutoCAD.DrawSpecification(bom);
        }

        private void btn_BOM_Click(object sender, EventArgs e)
        {
            Close();
            ExportToAutoCAD.DrawBOMFor1SelectedPole(bom);
        }

        private void btn_export_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                if (saveFileDialog1.FilterIndex == 2)
                    ExportToODF.Specification_to_ODT(saveFileDialog1.FileName, bom);
                else
                    ExportToExcel.Specification_to_xlsx(saveFileDialog1.FileName, bom);
            }
            // The target file is open in another program; a missing template is another case.
            catch (IOException ex) when (ex.GetType() == typeof(IOException))
            {
                MessageBox.Show(Res_Strings.fileAccessDenied, Res_Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Form2_Specification_FormClosed(object sender, FormClosedEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = prevCulture;
        }
    }
}
