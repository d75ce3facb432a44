namespace IXDELOR
{
    partial class Form0_AboutBox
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

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form0_AboutBox));
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.textBoxMail = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.linkIxdelor10 = new System.Windows.Forms.LinkLabel();
            this.labelProductName = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.label_description = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.linkMail = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // logoPictureBox
            // 
            resources.ApplyResources(this.logoPictureBox, "logoPictureBox");
            this.logoPictureBox.Image = Res_Images.babuchka;
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.TabStop = false;
            // 
            // textBoxMail
            // 
            resources.ApplyResources(this.textBoxMail, "textBoxMail");
            this.textBoxMail.Name = "textBoxMail";
            this.textBoxMail.ReadOnly = true;
            this.textBoxMail.TabStop = false;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okButton.Name = "okButton";
            // 
            // linkIxdelor10
            // 
            resources.ApplyResources(this.linkIxdelor10, "linkIxdelor10");
            this.linkIxdelor10.Name = "linkIxdelor10";
            this.linkIxdelor10.TabStop = true;
            this.linkIxdelor10.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkIxdelor10_LinkClicked);
            // 
            // labelProductName
            // 
            resources.ApplyResources(this.labelProductName, "labelProductName");
            this.labelProductName.Name = "labelProductName";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // label_description
            // 
            resources.ApplyResources(this.label_description, "label_description");
            this.label_description.Name = "label_description";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // linkMail
            // 
            resources.ApplyResources(this.linkMail, "linkMail");
            this.linkMail.Name = "linkMail";
            this.linkMail.TabStop = true;
            this.linkMail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMail_LinkClicked);
            // 
            // Form0_AboutBox
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.Controls.Add(this.linkMail);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_description);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.textBoxMail);
            this.Controls.Add(this.linkIxdelor10);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form0_AboutBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form0_AboutBox_FormClosed);
            this.Load += new System.EventHandler(this.Form0_AboutBox_Load);
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.PictureBox logoPictureBox;
        private System.Windows.Forms.TextBox textBoxMail;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.LinkLabel linkIxdelor10;
        private System.Windows.Forms.Label labelProductName;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label label_description;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkMail;
    }
}
