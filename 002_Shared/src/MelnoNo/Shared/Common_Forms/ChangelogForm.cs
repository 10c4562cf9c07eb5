/*
 * Shows the changelog dialog: the constructor reads changelog.txt from the executable's folder
 * into the read-only text box. Any failure along the way is swallowed, and it breaks into the
 * debugger only when one is attached.
 */
using System.IO;
using System.Diagnostics;
using System;


namespace MelnoNo.Shared.Common_Forms {
	/// <summary>
	/// Dialog showing the changelog.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public partial class ChangelogForm : TemplateDialogForm
	{
		public ChangelogForm()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			try
				{
				// add info
				string strExePath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

				strExePath += "\\changelog.txt";
				StreamReader sr = new StreamReader(strExePath);
				this._textNews.Text = sr.ReadToEnd();
				sr.Close();
				sr.Dispose();
				// Puts the caret at the start with nothing selected.
				_textNews.Select(0, 0);
				}
			catch(Exception)
				{
            if (Debugger.IsAttached)
            {
              Debugger.Break();
            }
			}
		}
	}
}
