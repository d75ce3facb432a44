/*
 * Tests Windows Forms dialogs by showing each one modally, as its caller would, on the shipped
 * catalogue. Show loads the catalogue into DAL.myDataSet and starts a timer that passes each newly
 * visible form to the test's answer callback once. That includes any message box the dialog opens.
 * The callback captures values from the controls and clicks buttons. The test asserts on the
 * captured values after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IXDELOR.Properties;
using Xunit;

namespace IXDELOR.Tests
{
    // Commands (WPF-typed fields) cannot load on Mono, nor can DAL.userDB be built, which
    // Form7_UserElements and every Form1_Elements mode but the conductors-only one read. The dialogs
    // are shown here as their callers show them, on the shipped catalogue, and answered by a timer as
    // a user would.
    [Collection("DAL.myDataSet")]
    public class FormsTests
    {
        /// <summary>
        /// Flattens the tree depth-first, each node before its children.
        /// </summary>
        static IEnumerable<TreeNode> All(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        /// <summary>
        /// Searches child controls recursively by name; Single throws if none or several match.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Shows the dialog modally; answer gets it and every message box it opens, once each.
        /// </summary>
        static DialogResult Show(Form dialog, Action<Form> answer)
        {
            // Reloaded on every Show, so a dialog always sees the full shipped catalogue whatever
            // an earlier test left there.
            DAL.myDataSet = CatalogueTests.Read();
            // Add returns false for a form seen before, so each form is answered only once even
            // though the timer keeps ticking.
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    // Answered outside the tick, which stays busy while a message box it opened is shown.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(n => n.Visible && answered.Add(n)).ToList())
                        form.BeginInvoke(answer, form);
                };
                // ShowDialog pumps messages, so the ticks run on the UI thread; it returns when an
                // answer closes the dialog, and the using block then disposes the timer.
                timer.Start();
                return dialog.ShowDialog();
            }
        }

        [Fact]
        public void SelectLocationAndLang_OffersCatalogueLocationsAndLanguages_OKSetsTheParams()
        {
            string[] locations = null, languages = null;
            var frm = new SelectLocationAndLang();

            DialogResult result = Show(frm, form =>
            {
                var location = Find<ComboBox>(form, "cb_Location");
                var language = Find<ComboBox>(form, "cb_Language");
                // The location items are rows of the catalogue's locations table and the language
                // items are CultureInfo objects, as bound by the form.
                locations = location.Items.Cast<DataRowView>().Select(n => (string)n["id_location"]).ToArray();
                languages = language.Items.Cast<CultureInfo>().Select(n => n.Name).ToArray();
                // SelectedValue selects by value member: the location id and the culture name.
                location.SelectedValue = "BY";
                language.SelectedValue = "en-US";
                Find<Button>(form, "okButton").PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { "RU", "BY" }, locations);
            Assert.Equal(new[] { "ru-RU", "en-US" }, languages);
            Assert.Equal("BY", frm.LocationParam);
            Assert.Equal("en-US", frm.CultureNameParam);
        }

        [Fact]
        public void SettingsForm_OK_SavesThePreferences_AndAsksForRestartWhenTheServerFileChanges()
        {
            Preferences original = DAL.preferences;
            // A fresh Preferences with location RU, so the change to BY and the other new values
            // are what get saved.
            DAL.preferences = new Preferences { Location = "RU" };
            var messages = new List<string>();
            // Saved under a scratch application-data folder, not the user's.
            string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string scratch = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Points the application-data folder at an unused temporary path, so the save lands
            // there and Open below reads it back.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", scratch);
            try
            {
                Show(new SettingsForm(), form =>
                {
                    // Any other visible form is a message box the settings dialog opened: its
                    // title is recorded and it is closed so the dialog can go on.
                    if (!(form is SettingsForm))
                    {
                        messages.Add(form.Text);
                        form.Close();
                        return;
                    }
                    Find<ComboBox>(form, "cb_Location").SelectedValue = "BY";
                    Find<NumericUpDown>(form, "nud_ConductorRoundingMode").Value = -2;
                    Find<NumericUpDown>(form, "nud_AdditionalPercent").Value = 3.5m;
                    // Changing the server file name is what makes the dialog ask for a restart,
                    // checked below as one Information box.
                    Find<TextBox>(form, "tb_ServerFileName").Text = "other.zip";
                    Find<Button>(form, "okButton").PerformClick();
                });

                // Reads the preferences back from disk to show OK saved them, not just changed the
                // object.
                Preferences saved = Preferences.Open();
                Assert.Equal("BY", saved.Location);
                Assert.Equal(-2, saved.ConductorRoundingMode);
                Assert.Equal(3.5, saved.AdditionalPercent);
                Assert.Equal("other.zip", saved.ServerFileName);
                Assert.Equal(new[] { Res_Strings.Information }, messages);
                Assert.True(File.Exists(Path.Combine(scratch, "IXDELOR", "preferences.xml")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
                DAL.preferences = original;
            }
        }
    
        [Fact]
        public void Form1_Elements_ConductorsOnly_ListsOnlyTheWires_OKReturnsTheChosenOne()
        {
            // The conductors-only mode is used because it is the one mode that does not need
            // DAL.userDB.
            var frm = new Form1_Elements(Form1_Elements.filterMode.select_conductorsOnly, null);
            string[] roots = null;
            var listed = new List<string>();

            DialogResult result = Show(frm, form =>
            {
                var tree = Find<TreeView>(form, "treeView1");
                var grid = Find<DataGridView>(form, "dataGridView1");
                roots = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                // Selecting each node fills the grid with that node's elements; the tree is copied
                // to a list before nodes are selected.
                foreach (TreeNode node in All(tree.Nodes).ToList())
                {
                    tree.SelectedNode = node;
                    listed.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(n => (string)n.Cells[0].Value));
                }
                // Picks the last row shown, so the OK result must be the element selected in the
                // grid.
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Last().Cells[0];
                Find<Button>(form, "okButton").PerformClick();
            });

            Assert.Equal(new[] { Res_Strings.publicListofParts }, roots);
            // Compared sorted, so every conductor must be listed once and nothing else.
            Assert.Equal(DAL.myDataSet.Tables["conductors"].AsEnumerable().Select(n => n.Field<string>("id_element")).OrderBy(n => n), listed.OrderBy(n => n));
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(listed.Last(), frm.selectedItemName);
        }
    }
}
