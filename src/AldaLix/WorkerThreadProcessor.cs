using System.Windows.Forms;

namespace AldaLix
{
    /// <summary>
    /// Work that a WorkerThreadProgress runs on its worker thread. The helper methods change the
    /// dialog, so the worker calls them through m_ProgressDialog.Invoke.
    /// </summary>
    public abstract class WorkerThreadProcessor
    {
        // The dialog showing this work's progress.
        protected WorkerThreadProgress m_ProgressDialog;

        // Runs on the worker thread; it must end by closing the dialog.
        public abstract void ProcessingMethod();

        #region Helper methods (to access UI in a thread-safe way)
        protected delegate void set_progress_marquee_function();
        protected void set_progress_marquee()
        {
            m_ProgressDialog.ProgressBar.Style = ProgressBarStyle.Marquee;
        }

        protected delegate void set_progress_max_function(int Maximum);
        protected void set_progress_max(int Maximum)
        {
            m_ProgressDialog.ProgressBar.Maximum = Maximum;
        }

        protected delegate void perform_step_function();
        protected void perform_step()
        {
            m_ProgressDialog.ProgressBar.PerformStep();
        }

        protected delegate void display_error_message_function(string Message);
        protected void display_error_message(string Message)
        {
            Helper.DisplayMessageBox(Message.Replace("[PRODUCT_NAME]", Helper.ProductName), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        protected delegate void close_progress_dialog_function();
        protected void close_progress_dialog()
        {
            m_ProgressDialog.DialogResult = DialogResult.OK;
        }

        protected delegate void fail_close_progress_dialog_function();
        protected void fail_close_progress_dialog()
        {
            m_ProgressDialog.DialogResult = DialogResult.Cancel;
        }
        #endregion // Helper methods
    }
}
