/*
 * Runs the work off the UI thread behind a modal dialog with no control box, so only the work's
 * own result can close it. WorkerThread must be set before the dialog is shown, because the Shown
 * handler starts the thread at once. The work reaches the bar through ProgressBar and must marshal
 * its changes through Invoke.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace AldaLix
{
    /// <summary>
    /// A modal progress dialog. Once shown it runs WorkerThread.ProcessingMethod on a worker
    /// thread, which closes it: OK when the work is done, Cancel when it failed.
    /// </summary>
    public class WorkerThreadProgress : System.Windows.Forms.Form
    {
        #region Form Designer generated variables
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.ProgressBar pbProgress;
        #endregion

        #region Variables
        // The work to run once the dialog is shown.
        WorkerThreadProcessor m_WorkerThread;
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            //
            // lblMessage
            //
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(0, 13);
            this.lblMessage.TabIndex = 0;
            //
            // pbProgress
            //
            this.pbProgress.Location = new System.Drawing.Point(12, 36);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(330, 23);
            this.pbProgress.Step = 1;
            this.pbProgress.TabIndex = 1;
            //
            // WorkerThreadProgress
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 74);
            this.ControlBox = false;
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WorkerThreadProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Shown += new System.EventHandler(this.WorkerThreadProgress_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Constructor and properties
        public WorkerThreadProgress()
        {
            InitializeComponent();
        }

        public string DialogTitle
        {
            set { this.Text = value; }
        }

        public string DialogMessage
        {
            set { lblMessage.Text = value; }
        }

        public WorkerThreadProcessor WorkerThread
        {
            set { m_WorkerThread = value; }
        }

        public ProgressBar ProgressBar
        {
            get { return pbProgress; }
        }
        #endregion

        #region Thread code
        private void WorkerThreadProgress_Shown(object sender, EventArgs e)
        {
            // Starting the thread from Shown, not from the constructor or Load, means the dialog's
            // handle exists before the worker can Invoke on it.
            Thread Worker = new Thread(RunWorkerThread);
            // A background thread does not keep the process alive if the program exits while the
            // work still runs.
            Worker.IsBackground = true;
            Worker.Start();
        }

        // A failure that the work did not catch is logged and closes the dialog as failed.
        private void RunWorkerThread()
        {
            try
            {
                m_WorkerThread.ProcessingMethod();
            }
            catch (Exception e)
            {
                Helper.WriteLine(e.ToString());
                // Setting DialogResult ends the modal loop; the call must go through Invoke
                // because this catch block runs on the worker thread.
                this.Invoke(new MethodInvoker(delegate { this.DialogResult = DialogResult.Cancel; }));
            }
        }
        #endregion // Thread code
    }
}
