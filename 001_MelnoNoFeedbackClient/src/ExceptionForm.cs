namespace MelnoNo.FeedbackClient
{
	using System;
	using System.Windows.Forms;

	using MelnoNo.Shared.Common_Forms;

	/// <summary>
	/// a form to display all exception details
	/// </summary>
    public class ExceptionForm : TemplateDialogForm
    {
        private System.Windows.Forms.Button m_btnSend;
        private TextBox m_textError;
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Vom Windows Form-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionForm));
            this.m_btnSend = new System.Windows.Forms.Button();
            this.m_textError = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_btnSend
            // 
            resources.ApplyResources(this.m_btnSend, "m_btnSend");
            this.m_btnSend.Name = "m_btnSend";
            this.m_btnSend.UseVisualStyleBackColor = true;
            this.m_btnSend.Click += new System.EventHandler(this.OnSendBtnClick);
            // 
            // m_textError
            // 
            resources.ApplyResources(this.m_textError, "m_textError");
            this.m_textError.Name = "m_textError";
            this.m_textError.ReadOnly = true;
            // 
            // ExceptionForm
            // 
            this.AcceptButton = this.m_btnSend;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_textError);
            this.Controls.Add(this.m_btnSend);
            this.Name = "ExceptionForm";
            this.Controls.SetChildIndex(this.m_btnSend, 0);
            this.Controls.SetChildIndex(this.m_textError, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        /// <summary>
        /// Initializes a new instance of the ExceptionForm class.
        /// </summary>
        /// <param name="strError">error string to display</param>
        public ExceptionForm(string strError)
        {
            // The designer call must come first so that m_textError exists before the text is
            // appended.
            this.InitializeComponent();
            this.m_textError.AppendText(strError);
        }

        /// <summary>
        /// Initializes a new instance of the ExceptionForm class.
        /// </summary>
        /// <param name="ex">exception to display</param>
        public ExceptionForm(Exception ex)
        {
            this.InitializeComponent();

            // The thread name is null for unnamed threads, and string concatenation then turns it
            // into nothing, so the header line ends right after the colon.
            m_textError.AppendText("Unexpected Exception occured in Thread: " + System.Threading.Thread.CurrentThread.Name +
                                    Environment.NewLine);

            // Walks from the outermost exception to the innermost, so the report lists the wrapper
            // first and the root cause last.
            for ( ; ex != null; ex = ex.InnerException)
            {
                m_textError.AppendText ("--------------------------------------" + Environment.NewLine + Environment.NewLine);
                // Each block of the chain starts with a separator, even when it has neither a
                // message nor a stack trace.
                if (! String.IsNullOrEmpty(ex.Message))
                {
                    m_textError.AppendText (ex.Message + Environment.NewLine);
                }

                // StackTrace is null for an exception that was created but never thrown, so those
                // blocks show only the message.
                if (ex.StackTrace != null)
                {
                    m_textError.AppendText (ex.StackTrace + Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// on send button click event, send error feedback.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">EventArgs hold</param>
        private void OnSendBtnClick(object sender, EventArgs e)
        {
            // ProcessException opens the feedback form only when the result is OK, so closing the
            // window any other way means "do not send".
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
