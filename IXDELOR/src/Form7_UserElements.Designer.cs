namespace IXDELOR
{
    partial class Form7_UserElements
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
            this.lbl_hint = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.col_heading = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.col_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_factory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_unit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_weight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_hint
            // 
            this.lbl_hint.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_hint.Name = "lbl_hint";
            this.lbl_hint.Padding = new System.Windows.Forms.Padding(6, 6, 6, 0);
            this.lbl_hint.Size = new System.Drawing.Size(884, 26);
            this.lbl_hint.Text = IXDELOR.Properties.Res_Strings.dontForgetAboutUnits;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_heading,
            this.col_id,
            this.col_name,
            this.col_code,
            this.col_factory,
            this.col_unit,
            this.col_weight});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView1_RowValidating);
            // 
            // col_heading
            // 
            this.col_heading.DataPropertyName = "id_default_heading";
            this.col_heading.FillWeight = 20F;
            this.col_heading.HeaderText = IXDELOR.Properties.Res_Strings.comboCol_HeaderText;
            this.col_heading.Name = "col_heading";
            // 
            // col_id
            // 
            this.col_id.DataPropertyName = "id_element";
            this.col_id.FillWeight = 15F;
            this.col_id.HeaderText = IXDELOR.Properties.Res_Strings.sp_type;
            this.col_id.Name = "col_id";
            // 
            // col_name
            // 
            this.col_name.DataPropertyName = "longName";
            this.col_name.FillWeight = 30F;
            this.col_name.HeaderText = IXDELOR.Properties.Res_Strings.sp_name;
            this.col_name.Name = "col_name";
            // 
            // col_code
            // 
            this.col_code.DataPropertyName = "code";
            this.col_code.FillWeight = 10F;
            this.col_code.HeaderText = IXDELOR.Properties.Res_Strings.sp_code;
            this.col_code.Name = "col_code";
            // 
            // col_factory
            // 
            this.col_factory.DataPropertyName = "originFactory";
            this.col_factory.FillWeight = 10F;
            this.col_factory.HeaderText = IXDELOR.Properties.Res_Strings.sp_manufacturer;
            this.col_factory.Name = "col_factory";
            // 
            // col_unit
            // 
            this.col_unit.DataPropertyName = "unit";
            this.col_unit.FillWeight = 8F;
            this.col_unit.HeaderText = IXDELOR.Properties.Res_Strings.sp_unit;
            this.col_unit.Name = "col_unit";
            // 
            // col_weight
            // 
            this.col_weight.DataPropertyName = "weight";
            this.col_weight.FillWeight = 7F;
            this.col_weight.HeaderText = IXDELOR.Properties.Res_Strings.sp_weight;
            this.col_weight.Name = "col_weight";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.okButton);
            this.panel1.Controls.Add(this.cancelButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(884, 40);
            this.panel1.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(696, 8);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(85, 24);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.CausesValidation = false;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(789, 8);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(85, 24);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Отмена";
            // 
            // Form7_UserElements
            // 
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(884, 461);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.lbl_hint);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "Form7_UserElements";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Пользовательские элементы";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form7_UserElements_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lbl_hint;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewComboBoxColumn col_heading;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_code;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_factory;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_unit;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_weight;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
