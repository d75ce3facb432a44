namespace IXDELOR
{
    partial class Form2_Specification
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        private void InitializeComponent()
        {
            this.listView1 = new System.Windows.Forms.ListView();
            this.col_position = new System.Windows.Forms.ColumnHeader();
            this.col_name = new System.Windows.Forms.ColumnHeader();
            this.col_type = new System.Windows.Forms.ColumnHeader();
            this.col_code = new System.Windows.Forms.ColumnHeader();
            this.col_manufacturer = new System.Windows.Forms.ColumnHeader();
            this.col_unit = new System.Windows.Forms.ColumnHeader();
            this.col_quantity = new System.Windows.Forms.ColumnHeader();
            this.col_weight = new System.Windows.Forms.ColumnHeader();
            this.col_note = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_BOM = new System.Windows.Forms.Button();
            this.btn_dwg = new System.Windows.Forms.Button();
            this.btn_export = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.col_position,
            this.col_name,
            this.col_type,
            this.col_code,
            this.col_manufacturer,
            this.col_unit,
            this.col_quantity,
            this.col_weight,
            this.col_note});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Name = "listView1";
            this.listView1.TabIndex = 0;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // col_position
            // 
            this.col_position.Text = IXDELOR.Properties.Res_Strings.sp_position;
            this.col_position.Width = 50;
            // 
            // col_name
            // 
            this.col_name.Text = IXDELOR.Properties.Res_Strings.sp_name;
            this.col_name.Width = 325;
            // 
            // col_type
            // 
            this.col_type.Text = IXDELOR.Properties.Res_Strings.sp_type;
            this.col_type.Width = 150;
            // 
            // col_code
            // 
            this.col_code.Text = IXDELOR.Properties.Res_Strings.sp_code;
            this.col_code.Width = 88;
            // 
            // col_manufacturer
            // 
            this.col_manufacturer.Text = IXDELOR.Properties.Res_Strings.sp_manufacturer;
            this.col_manufacturer.Width = 112;
            // 
            // col_unit
            // 
            this.col_unit.Text = IXDELOR.Properties.Res_Strings.sp_unit;
            this.col_unit.Width = 50;
            // 
            // col_quantity
            // 
            this.col_quantity.Text = IXDELOR.Properties.Res_Strings.sp_quantity;
            this.col_quantity.Width = 50;
            // 
            // col_weight
            // 
            this.col_weight.Text = IXDELOR.Properties.Res_Strings.sp_weight;
            this.col_weight.Width = 62;
            // 
            // col_note
            // 
            this.col_note.Text = IXDELOR.Properties.Res_Strings.sp_note;
            this.col_note.Width = 100;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btn_BOM);
            this.panel1.Controls.Add(this.btn_dwg);
            this.panel1.Controls.Add(this.btn_export);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1004, 40);
            this.panel1.TabIndex = 1;
            // 
            // btn_BOM
            // 
            this.btn_BOM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_BOM.Location = new System.Drawing.Point(10, 8);
            this.btn_BOM.Name = "btn_BOM";
            this.btn_BOM.Size = new System.Drawing.Size(260, 24);
            this.btn_BOM.TabIndex = 2;
            this.btn_BOM.Text = IXDELOR.Properties.Res_Strings.lbl_BOM;
            this.btn_BOM.Click += new System.EventHandler(this.btn_BOM_Click);
            // 
            // btn_dwg
            // 
            this.btn_dwg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_dwg.Location = new System.Drawing.Point(634, 8);
            this.btn_dwg.Name = "btn_dwg";
            this.btn_dwg.Size = new System.Drawing.Size(170, 24);
            this.btn_dwg.TabIndex = 0;
            this.btn_dwg.Text = IXDELOR.Properties.Res_Strings.btn_dwg_text;
            this.btn_dwg.Click += new System.EventHandler(this.btn_dwg_Click);
            // 
            // btn_export
            // 
            this.btn_export.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_export.Location = new System.Drawing.Point(814, 8);
            this.btn_export.Name = "btn_export";
            this.btn_export.Size = new System.Drawing.Size(180, 24);
            this.btn_export.TabIndex = 1;
            this.btn_export.Text = IXDELOR.Properties.Res_Strings.Export;
            this.btn_export.Click += new System.EventHandler(this.btn_export_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "MS Excel (*.xlsx)|*.xlsx|OpenDocument (*.odt)|*.odt";
            // 
            // Form2_Specification
            // 
            this.ClientSize = new System.Drawing.Size(1004, 501);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "Form2_Specification";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = IXDELOR.Properties.Res_Strings.displayingParts;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form2_Specification_FormClosed);
            this.Load += new System.EventHandler(this.Form2_Specification_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader col_position;
        private System.Windows.Forms.ColumnHeader col_name;
        private System.Windows.Forms.ColumnHeader col_type;
        private System.Windows.Forms.ColumnHeader col_code;
        private System.Windows.Forms.ColumnHeader col_manufacturer;
        private System.Windows.Forms.ColumnHeader col_unit;
        private System.Windows.Forms.ColumnHeader col_quantity;
        private System.Windows.Forms.ColumnHeader col_weight;
        private System.Windows.Forms.ColumnHeader col_note;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_BOM;
        private System.Windows.Forms.Button btn_dwg;
        private System.Windows.Forms.Button btn_export;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
