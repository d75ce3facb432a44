using System;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Globalization;

namespace IXDELOR
{   
    internal partial class Form0_AboutBox : Form
    {
        /// <summary>
        /// Holds the UI culture in effect before the dialog opened, which is restored when the form
        /// closes.
        /// </summary>
        CultureInfo prevCulture;
        public Form0_AboutBox()
        {
            prevCulture = Thread.CurrentThread.CurrentUICulture;
            // Must come before InitializeComponent, since the resource manager picks localized
            // texts by the current UI culture.
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
            InitializeComponent();
        }

        private void Form0_AboutBox_Load(object sender, EventArgs e)
        {
            string platform = "AutoCAD 2012-2019";
            this.labelProductName.Text = String.Format("{0}  v{1}  {2}", AssemblyProduct, AssemblyVersion, platform);
            this.labelName.Text = AssemblyCopyright;
        }

        #region Методы доступа к атрибутам сборки

        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public string AssemblyDescription
        {
            get
            {
                // Each attribute getter reads the first matching attribute on the executing
                // assembly and returns an empty string when none is declared.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        #endregion

        private void linkIxdelor10_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkIxdelor10.LinkVisited = true;
            // The link label's own text is handed to the shell to open.
            Process.Start(linkIxdelor10.Text);
        }

        private void linkMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkMail.LinkVisited = true;
            Process.Start(string.Format("mailto:{0}?subject={1} {2}", linkMail.Text, AssemblyProduct, AssemblyVersion));
        }

        private void Form0_AboutBox_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Restores the culture captured in the constructor, so later UI on this thread is not
            // left in the dialog's language.
            Thread.CurrentThread.CurrentUICulture = prevCulture;
        }

    }
}
