using System;
using System.Reflection;
using System.Windows.Forms;
using MelnoNo.FeedbackClient;
using MelnoNo.Shared;
using MelnoNo.UpdateClient;

namespace SkpWriterGUI
{
    static class Program
    {
        private const string Version = "1.8";
        private const short Build = 5554;

        /// <summary>
        /// The exception handler is set before any window exists; then the update client and the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            LastChanceExceptionHandler.Initialize(false);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SkpWriterForm form = new SkpWriterForm(Version, Build);
            LastChanceExceptionHandler.UpdateProductInfo(form, Assembly.GetExecutingAssembly(), Build);
            UpdateClient.Initialize(Tools.GetAssemblyProduct(Assembly.GetExecutingAssembly()), Version, Build, form, false);
            Application.Run(form);
        }
    }
}
