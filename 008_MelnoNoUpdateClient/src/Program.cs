using System;
using System.Windows.Forms;

namespace MelnoNo.UpdateClient
{
    /// <summary>
    /// Entry point for running the update check as a standalone window.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Passed arguments:
        ///  First: Product ID
        ///  Second: Product version
        ///  Third: Product build
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Any other argument count exits without showing a window.
            if (args.Length == 3)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Convert.ToInt16 throws on a non-numeric build or one outside -32768..32767.
                UpdateClient.Initialize(args[0], args[1], Convert.ToInt16(args[2]), null, true);

                Application.Run(new UpdateForm(true));
            }
        }
    }
}
