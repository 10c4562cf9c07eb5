using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SkpWriterGUI;
using Xunit;

namespace Tests.SkpWriter
{
    public class StartTests
    {
        /// <summary>Opens the main window on an STA thread and returns what act reads once it is shown; act closes it.</summary>
        private static T RunWindow<T>(Func<SkpWriterForm, T> act)
        {
            T result = default(T);
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    SkpWriterForm form = new SkpWriterForm();
                    form.Shown += (s, e) => form.BeginInvoke((Action)(() => result = act(form)));
                    Application.Run(form);
                }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000));
            Assert.Null(error);
            return result;
        }

        [Fact]
        public void MainWindow_OpensWithMenusAndTheSettingsOfTheLastRun()
        {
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
            Assert.Equal(new[] { "&File>E&xit", "&Help>&Updates...", "&Help>&Feedback...", "&Help>&Info" }, menus);
            Assert.Equal(strInput, RunWindow(form =>
            {
                string strText = form.Controls.Find("_textInput", true)[0].Text;
                form.Close();
                return strText;
            }));
        }
    }
}
