namespace MelnoNo.FeedbackClient
{
	using System;
	using System.Windows.Forms;
	using System.Reflection;

	using MelnoNo.Shared;

	/// <summary>
	/// Handles otherwise unhandled exceptions and offers to send feedback.
	/// </summary>
	public static class LastChanceExceptionHandler
	{
        static string      _strProduct;
        static string      _strVersion;
        static int         _iProductBuild;

        static bool        _bWebViewerMode;
        static IWin32Window  _wndMain;
        static Exception   _exStored;

		/// <summary>
		/// initialize with parameter
		/// </summary>
		/// <param name="bWebViewerMode">Feedback form is shown without parent window</param>
		public static void Initialize(bool bWebViewerMode)
		{
            _bWebViewerMode = bWebViewerMode;

            try
            {
                // This throws if a window has already been created in this AppDomain, and that
                // failure is ignored, so Initialize should run before any form is created.
                System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            }
            catch (Exception) { }

			// UI-thread exceptions arrive here only under the CatchException mode set above; the
			// domain handler below covers other threads.
			System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnThreadException);
			System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
		}

		private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// ExceptionObject may hold an object that is not an Exception, and then this cast
			// throws.
			ProcessException((Exception)e.ExceptionObject);
		}


		private static void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			ProcessException(e.Exception);
		}

        /// <summary>
        /// information of product will be used for feedback formular
        /// </summary>
        /// <param name="wndMain">parent window, maybe null (when in Webviewer mode)</param>
        /// <param name="assembly">assebly for filling info</param>
        /// <param name="iProductBuild">predefined build number</param>
        public static void UpdateProductInfo(IWin32Window wndMain, Assembly assembly, int iProductBuild)
        {
            Assembly infoAssembly = assembly ?? Assembly.GetExecutingAssembly();
            _wndMain = wndMain;
            _strProduct = Tools.GetAssemblyProduct(infoAssembly);
            _strVersion = Tools.GetAssemblyVersion(infoAssembly);
            _iProductBuild = iProductBuild;
        }

        /// <summary>
        /// processes last chance exceptions and raises the exception form
        /// </summary>
        /// <param name="ex">exception that should be processed</param>
        public static void ProcessException(Exception ex)
        {
			// Nothing is shown if any exception in the chain is out of memory, because building
			// forms could fail again.
			for (Exception exCur = ex; exCur != null; exCur = exCur.InnerException)
				if (exCur is OutOfMemoryException)
					return;

            // In this mode the form is modeless, so the exception is stored for the close handler.
            // A second exception before closing overwrites it.
            if (_bWebViewerMode)
            {
                _exStored = ex;
                ExceptionForm Form = new ExceptionForm(ex);
                Form.FormClosed += OnExceptionFormClosed;
                Form.Show(_wndMain);
            }
            else
            {
                ExceptionForm Form = new ExceptionForm(ex);
                // UpdateProductInfo must run first, or product, version and owner window are still
                // null and build is 0.
                if (Form.ShowDialog(_wndMain) == DialogResult.OK)
                {
                    FeedbackForm FForm = new FeedbackForm(_strProduct, _strVersion, _iProductBuild, true, ex);
                    FForm.ShowDialog(_wndMain);
                }
            }
        }

        static void OnExceptionFormClosed(object sender, FormClosedEventArgs e)
        {
            ExceptionForm eForm = (ExceptionForm)sender;
            if (eForm.DialogResult == DialogResult.OK)
            {
                FeedbackForm FForm = new FeedbackForm(_strProduct, _strVersion, _iProductBuild, true, _exStored);
                FForm.Show(_wndMain);
            }

        }
	}
}
