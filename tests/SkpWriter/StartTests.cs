/*
 * Drives the main window through WinForms on its own STA thread and finds controls by name.
 * RunWindow runs one message loop per call, invokes the test's action once the form is shown, and
 * records any exception escaping the loop so it can be asserted null. Each action must close the
 * form, or the one-minute join fails. Dialogs opened from menu items or the convert button are
 * answered by a UI timer that polls the open forms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MelnoNo.Shared.Common_Forms;
using SkpWriterGUI;
using SkpWriterGUI.Properties;
using Xunit;

namespace Tests.SkpWriter
{
    public class StartTests
    {
        /// <summary>Opens the main window on an STA thread and returns what act reads once it is shown; act closes it.</summary>
        internal static T RunWindow<T>(Func<SkpWriterForm, T> act)
        {
            T result = default(T);
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    SkpWriterForm form = new SkpWriterForm();
                    // BeginInvoke runs the action after the Shown handler returns, with the loop
                    // already running; result is read only after Join.
                    form.Shown += (s, e) => form.BeginInvoke((Action)(() => result = act(form)));
                    Application.Run(form);
                }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // If the action never closes the form, Application.Run never returns and this join
            // fails.
            Assert.True(thread.Join(60000));
            Assert.Null(error);
            return result;
        }

        [Fact]
        public void MainWindow_OpensWithMenusAndTheSettingsOfTheLastRun()
        {
            // A unique name means the second window can show this path only if it was saved when
            // the first closed.
            string strInput = Path.Combine(Path.GetTempPath(), "city-" + Guid.NewGuid().ToString("N") + ".gml");
            string[] menus = RunWindow(form =>
            {
                form.Controls.Find("_textInput", true)[0].Text = strInput;
                MenuStrip strip = (MenuStrip)form.Controls.Find("_stripMainMenu", true)[0];
                string[] items = strip.Items.Cast<ToolStripMenuItem>()
                    .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>().Select(i => m.Text + ">" + i.Text)).ToArray();
                form.Close();
                return items;
            });
            // The ampersands are menu mnemonic markers; order follows the strip and its
            // drop-downs.
            Assert.Equal(new[] { "&File>E&xit", "&Help>&Updates...", "&Help>&Feedback...", "&Help>&Info" }, menus);
            Assert.Equal(strInput, RunWindow(form =>
            {
                string strText = form.Controls.Find("_textInput", true)[0].Text;
                form.Close();
                return strText;
            }));
        }

        [Fact]
        public void HelpMenu_OpensUpdateFeedbackAndInfoDialogs()
        {
            var opened = new List<string>();
            RunWindow(form =>
            {
                // If a click opens a modal dialog it returns only after that dialog closes; this
                // timer ticks on the UI thread, so it still fires inside the dialog's loop and
                // closes it.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // The main form and hidden forms are skipped; ToArray snapshots the list
                    // because closing a form changes OpenForms.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToArray())
                    {
                        opened.Add(dialog.GetType().Name);
                        dialog.Close();
                    }
                };
                timer.Start();
                MenuStrip strip = (MenuStrip)form.Controls.Find("_stripMainMenu", true)[0];
                foreach (string item in new[] { "_itemUpdates", "_itemFeedback", "_itemInfo" })
                    strip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Name == item).PerformClick();
                timer.Stop();
                form.Close();
                return 0;
            });
            Assert.Equal(new[] { "UpdateForm", "FeedbackForm", "AboutForm" }, opened);
        }

        /// <summary>
        /// Depth-first, listing each control's own text before its children's.
        /// </summary>
        internal static IEnumerable<string> Texts(Control control)
        {
            return new[] { control.Text }.Concat(control.Controls.Cast<Control>().SelectMany(Texts));
        }

        [Fact]
        public void Convert_ChecksInputAndOutputBeforeStarting()
        {
            string dir = ConversionTests.NewDir(), skp = Path.Combine(dir, "city.skp"), city = Path.Combine(ConversionTests.Data, "city.gml");
            // The output file already exists, so the overwrite prompt must appear, and answering
            // No must leave its content unchanged.
            File.WriteAllText(skp, "kept");
            var messages = new List<string>();
            string defaultName = RunWindow(form =>
            {
                Func<string, Control> find = name => form.Controls.Find(name, true)[0];
                Control input = find("_textInput"), output = find("_textOutput");
                Button convert = (Button)find("_btnConvert");
                ((CheckBox)find("_checkUseDefaultFilename")).Checked = true;
                // each message box is answered with No (or closed) and its texts noted
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    foreach (TemplateMessageBox box in Application.OpenForms.OfType<TemplateMessageBox>().ToArray())
                    {
                        messages.Add(string.Join("|", Texts(box)));
                        // Setting DialogResult on a modal form closes it.
                        box.DialogResult = DialogResult.No;
                    }
                };
                timer.Start();
                // Each click targets one check in turn: empty input, missing input file, directory
                // input with file output, then existing output.
                input.Text = "";
                convert.PerformClick();
                input.Text = Path.Combine(dir, "missing.gml");
                convert.PerformClick();
                input.Text = ConversionTests.Data + "/";
                output.Text = skp;
                convert.PerformClick();
                input.Text = city;
                // With the default-filename box checked, the output field now holds the input's
                // name with an .skp extension.
                string name = output.Text;
                output.Text = skp;
                convert.PerformClick();
                timer.Stop();
                // Enabled input and a disabled cancel button mean no conversion was started;
                // otherwise "started" fails the name assertion.
                bool idle = find("_grpInput").Enabled && !find("_btnCancel").Enabled;
                form.Close();
                return idle ? name : "started";
            });
            Assert.Equal(Path.Combine(ConversionTests.Data, "city.skp"), defaultName);
            Assert.Equal(4, messages.Count);
            Assert.Contains(Resources.strInputOutputMissing, messages[0]);
            Assert.Contains(Resources.strInputNotFound, messages[1]);
            Assert.Contains(Resources.strOutputIsNotDirectory, messages[2]);
            Assert.Contains(Resources.strOutputExists, messages[3]);
            Assert.Equal("kept", File.ReadAllText(skp));
        }
    }
}
