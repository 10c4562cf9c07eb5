/*
 * Installs process-wide handlers for exceptions nobody else caught. One handles exceptions raised
 * on a Windows Forms UI thread, and one handles exceptions unhandled anywhere in the AppDomain.
 * Each handler logs the exception through log4net, then either breaks into an attached debugger or
 * shows the stack trace in a message box.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using log4net;

namespace MELLAZO.LorvaTo.Log
{
    public static class LastChanceExceptionHandler
    {
        private static ILog log;
        /// <summary>
        /// Set after the first Initialize, so that later calls do not subscribe the handlers a
        /// second time.
        /// </summary>
        private static bool _bInitialized = false;

        public static void Initialize()
        {
            if (!_bInitialized)
            {
                Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

                log = LogManager.GetLogger(typeof(LastChanceExceptionHandler));
                _bInitialized = true;
            }
        }

        /// <summary>
        /// Runs for exceptions unhandled in the AppDomain. The runtime still ends the process after
        /// this handler returns.
        /// </summary>
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            log.Error("UnhandledException from " + sender, ex);
            if (Debugger.IsAttached == true)
            {
                Debugger.Break();
            }
            else
            {
                // The stack trace goes in the message body and the sender plus exception message
                // in the caption.
                MessageBox.Show(ex.StackTrace, "UnhandledEx from sender " + sender + ": " + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs for exceptions thrown on a Windows Forms UI thread. Handling this event keeps the
        /// application's message loop running.
        /// </summary>
        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Exception ex = e.Exception;
            log.Error("UnhandledThreadException from " + sender, ex);
            if (Debugger.IsAttached == true)
            {
                Debugger.Break();
            }
            else
            {
                MessageBox.Show(ex.StackTrace, "UnhandledThreadEx from sender " + sender + ": " + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
