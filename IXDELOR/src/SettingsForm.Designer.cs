namespace IXDELOR
{
    partial class SettingsForm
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
            this.lbl_UserDBFile = new System.Windows.Forms.Label();
            this.tb_UserDBFile = new System.Windows.Forms.TextBox();
            this.btn_Browse = new System.Windows.Forms.Button();
            this.cb_UseDWGUnits = new System.Windows.Forms.CheckBox();
            this.lbl_RoundingMode = new System.Windows.Forms.Label();
            this.nud_RoundingMode = new System.Windows.Forms.NumericUpDown();
            this.lbl_ConductorRoundingMode = new System.Windows.Forms.Label();
            this.nud_ConductorRoundingMode = new System.Windows.Forms.NumericUpDown();
            this.lbl_AdditionalPercent = new System.Windows.Forms.Label();
            this.nud_AdditionalPercent = new System.Windows.Forms.NumericUpDown();
            this.lbl_ServerFileName = new System.Windows.Forms.Label();
            this.tb_ServerFileName = new System.Windows.Forms.TextBox();
            this.lbl_Location = new System.Windows.Forms.Label();
            this.cb_Location = new System.Windows.Forms.ComboBox();
            this.lbl_Language = new System.Windows.Forms.Label();
            this.cb_Language = new System.Windows.Forms.ComboBox();
            this.cb_ServerMode = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RoundingMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ConductorRoundingMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_AdditionalPercent)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_UserDBFile
            // 
            this.lbl_UserDBFile.AutoSize = true;
            this.lbl_UserDBFile.Location = new System.Drawing.Point(12, 15);
            this.lbl_UserDBFile.Name = "lbl_UserDBFile";
            this.lbl_UserDBFile.Text = "Файл пользовательской БД";
            // 
            // tb_UserDBFile
            // 
            this.tb_UserDBFile.Location = new System.Drawing.Point(260, 12);
            this.tb_UserDBFile.Size = new System.Drawing.Size(270, 20);
            this.tb_UserDBFile.Name = "tb_UserDBFile";
            this.tb_UserDBFile.TabIndex = 0;
            // 
            // btn_Browse
            // 
            this.btn_Browse.Location = new System.Drawing.Point(532, 11);
            this.btn_Browse.Name = "btn_Browse";
            this.btn_Browse.Size = new System.Drawing.Size(28, 22);
            this.btn_Browse.TabIndex = 1;
            this.btn_Browse.Text = "...";
            this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
            // 
            // cb_UseDWGUnits
            // 
            this.cb_UseDWGUnits.AutoSize = true;
            this.cb_UseDWGUnits.Location = new System.Drawing.Point(15, 42);
            this.cb_UseDWGUnits.Text = "Пересчитывать длины из единиц чертежа (INSUNITS) в метры";
            this.cb_UseDWGUnits.Name = "cb_UseDWGUnits";
            this.cb_UseDWGUnits.TabIndex = 2;
            // 
            // lbl_RoundingMode
            // 
            this.lbl_RoundingMode.AutoSize = true;
            this.lbl_RoundingMode.Location = new System.Drawing.Point(12, 75);
            this.lbl_RoundingMode.Name = "lbl_RoundingMode";
            this.lbl_RoundingMode.Text = "Округление длины полилиний, знаков\n(-1: вверх до целого, -2: по LUPREC)";
            // 
            // nud_RoundingMode
            // 
            this.nud_RoundingMode.Location = new System.Drawing.Point(260, 72);
            this.nud_RoundingMode.Size = new System.Drawing.Size(80, 20);
            this.nud_RoundingMode.Minimum = new decimal(new int[] { 2, 0, 0, -2147483648 });
            this.nud_RoundingMode.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.nud_RoundingMode.Name = "nud_RoundingMode";
            this.nud_RoundingMode.TabIndex = 3;
            // 
            // lbl_ConductorRoundingMode
            // 
            this.lbl_ConductorRoundingMode.AutoSize = true;
            this.lbl_ConductorRoundingMode.Location = new System.Drawing.Point(12, 113);
            this.lbl_ConductorRoundingMode.Name = "lbl_ConductorRoundingMode";
            this.lbl_ConductorRoundingMode.Text = "Округление длины проводов, знаков\n(-1: вверх до целого, -2: по LUPREC)";
            // 
            // nud_ConductorRoundingMode
            // 
            this.nud_ConductorRoundingMode.Location = new System.Drawing.Point(260, 110);
            this.nud_ConductorRoundingMode.Size = new System.Drawing.Size(80, 20);
            this.nud_ConductorRoundingMode.Minimum = new decimal(new int[] { 2, 0, 0, -2147483648 });
            this.nud_ConductorRoundingMode.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.nud_ConductorRoundingMode.Name = "nud_ConductorRoundingMode";
            this.nud_ConductorRoundingMode.TabIndex = 4;
            // 
            // lbl_AdditionalPercent
            // 
            this.lbl_AdditionalPercent.AutoSize = true;
            this.lbl_AdditionalPercent.Location = new System.Drawing.Point(12, 151);
            this.lbl_AdditionalPercent.Name = "lbl_AdditionalPercent";
            this.lbl_AdditionalPercent.Text = "Запас длины провода, %";
            // 
            // nud_AdditionalPercent
            // 
            this.nud_AdditionalPercent.Location = new System.Drawing.Point(260, 148);
            this.nud_AdditionalPercent.Size = new System.Drawing.Size(80, 20);
            this.nud_AdditionalPercent.DecimalPlaces = 1;
            this.nud_AdditionalPercent.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.nud_AdditionalPercent.Name = "nud_AdditionalPercent";
            this.nud_AdditionalPercent.TabIndex = 5;
            // 
            // lbl_ServerFileName
            // 
            this.lbl_ServerFileName.AutoSize = true;
            this.lbl_ServerFileName.Location = new System.Drawing.Point(12, 181);
            this.lbl_ServerFileName.Name = "lbl_ServerFileName";
            this.lbl_ServerFileName.Text = "Файл базы данных на сервере";
            // 
            // tb_ServerFileName
            // 
            this.tb_ServerFileName.Location = new System.Drawing.Point(260, 178);
            this.tb_ServerFileName.Size = new System.Drawing.Size(300, 20);
            this.tb_ServerFileName.Name = "tb_ServerFileName";
            this.tb_ServerFileName.TabIndex = 6;
            // 
            // lbl_Location
            // 
            this.lbl_Location.AutoSize = true;
            this.lbl_Location.Location = new System.Drawing.Point(12, 211);
            this.lbl_Location.Name = "lbl_Location";
            this.lbl_Location.Text = "Регион";
            // 
            // cb_Location
            // 
            this.cb_Location.Location = new System.Drawing.Point(260, 208);
            this.cb_Location.Size = new System.Drawing.Size(300, 20);
            this.cb_Location.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Location.Name = "cb_Location";
            this.cb_Location.TabIndex = 7;
            // 
            // lbl_Language
            // 
            this.lbl_Language.AutoSize = true;
            this.lbl_Language.Location = new System.Drawing.Point(12, 241);
            this.lbl_Language.Name = "lbl_Language";
            this.lbl_Language.Text = "Язык";
            // 
            // cb_Language
            // 
            this.cb_Language.Location = new System.Drawing.Point(260, 238);
            this.cb_Language.Size = new System.Drawing.Size(300, 20);
            this.cb_Language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Language.Name = "cb_Language";
            this.cb_Language.TabIndex = 8;
            // 
            // cb_ServerMode
            // 
            this.cb_ServerMode.AutoSize = true;
            this.cb_ServerMode.Location = new System.Drawing.Point(15, 268);
            this.cb_ServerMode.Text = "Сетевая база данных (сервер MySQL)";
            this.cb_ServerMode.Name = "cb_ServerMode";
            this.cb_ServerMode.TabIndex = 9;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(384, 306);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(85, 24);
            this.okButton.TabIndex = 10;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(475, 306);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(85, 24);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(572, 342);
            this.Controls.Add(this.lbl_UserDBFile);
            this.Controls.Add(this.tb_UserDBFile);
            this.Controls.Add(this.btn_Browse);
            this.Controls.Add(this.cb_UseDWGUnits);
            this.Controls.Add(this.lbl_RoundingMode);
            this.Controls.Add(this.nud_RoundingMode);
            this.Controls.Add(this.lbl_ConductorRoundingMode);
            this.Controls.Add(this.nud_ConductorRoundingMode);
            this.Controls.Add(this.lbl_AdditionalPercent);
            this.Controls.Add(this.nud_AdditionalPercent);
            this.Controls.Add(this.lbl_ServerFileName);
            this.Controls.Add(this.tb_ServerFileName);
            this.Controls.Add(this.lbl_Location);
            this.Controls.Add(this.cb_Location);
            this.Controls.Add(this.lbl_Language);
            this.Controls.Add(this.cb_Language);
            this.Controls.Add(this.cb_ServerMode);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SettingsForm_FormClosed);
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nud_RoundingMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ConductorRoundingMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_AdditionalPercent)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl_UserDBFile;
        private System.Windows.Forms.TextBox tb_UserDBFile;
        private System.Windows.Forms.Button btn_Browse;
        private System.Windows.Forms.CheckBox cb_UseDWGUnits;
        private System.Windows.Forms.Label lbl_RoundingMode;
        private System.Windows.Forms.NumericUpDown nud_RoundingMode;
        private System.Windows.Forms.Label lbl_ConductorRoundingMode;
        private System.Windows.Forms.NumericUpDown nud_ConductorRoundingMode;
        private System.Windows.Forms.Label lbl_AdditionalPercent;
        private System.Windows.Forms.NumericUpDown nud_AdditionalPercent;
        private System.Windows.Forms.Label lbl_ServerFileName;
        private System.Windows.Forms.TextBox tb_ServerFileName;
        private System.Windows.Forms.Label lbl_Location;
        private System.Windows.Forms.ComboBox cb_Location;
        private System.Windows.Forms.Label lbl_Language;
        private System.Windows.Forms.ComboBox cb_Language;
        private System.Windows.Forms.CheckBox cb_ServerMode;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
