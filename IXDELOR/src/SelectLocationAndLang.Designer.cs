namespace IXDELOR
{
    partial class SelectLocationAndLang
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
            this.lbl_Location = new System.Windows.Forms.Label();
            this.cb_Location = new System.Windows.Forms.ComboBox();
            this.lbl_Language = new System.Windows.Forms.Label();
            this.cb_Language = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_Location
            // 
            this.lbl_Location.AutoSize = true;
            this.lbl_Location.Location = new System.Drawing.Point(12, 15);
            this.lbl_Location.Name = "lbl_Location";
            this.lbl_Location.Text = "Регион";
            // 
            // cb_Location
            // 
            this.cb_Location.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Location.Location = new System.Drawing.Point(90, 12);
            this.cb_Location.Name = "cb_Location";
            this.cb_Location.Size = new System.Drawing.Size(232, 21);
            this.cb_Location.TabIndex = 0;
            // 
            // lbl_Language
            // 
            this.lbl_Language.AutoSize = true;
            this.lbl_Language.Location = new System.Drawing.Point(12, 45);
            this.lbl_Language.Name = "lbl_Language";
            this.lbl_Language.Text = "Язык";
            // 
            // cb_Language
            // 
            this.cb_Language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Language.Location = new System.Drawing.Point(90, 42);
            this.cb_Language.Name = "cb_Language";
            this.cb_Language.Size = new System.Drawing.Size(232, 21);
            this.cb_Language.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(146, 78);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(85, 24);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(237, 78);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(85, 24);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Отмена";
            // 
            // SelectLocationAndLang
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(334, 114);
            this.Controls.Add(this.lbl_Location);
            this.Controls.Add(this.cb_Location);
            this.Controls.Add(this.lbl_Language);
            this.Controls.Add(this.cb_Language);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectLocationAndLang";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Регион и язык";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SelectLocationAndLang_FormClosed);
            this.Load += new System.EventHandler(this.SelectLocationAndLang_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl_Location;
        private System.Windows.Forms.ComboBox cb_Location;
        private System.Windows.Forms.Label lbl_Language;
        private System.Windows.Forms.ComboBox cb_Language;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
