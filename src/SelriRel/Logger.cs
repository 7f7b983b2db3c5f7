/*
 * Collects log and error lines in a list box for display; a close by the user only hides the
 * window, so it keeps its messages and can be shown again.
 */
using System;
using System.Windows.Forms;

namespace SelriRel
{
    public partial class Logger : Form
    {
        public Logger()
        {
            InitializeComponent();
        }
        public void addLogMessage(string logMessage)
        {
            messages.Items.Add(logMessage);
        }
        public void addErrorMessage(string errorMessage)
        {
            // Errors are picked out of the log by this prefix.
            messages.Items.Add("ERROR: " + errorMessage);
        }
        public bool hasMessages()
        {
            return messages.Items.Count > 0;
        }
        private void Logger_FormClosing(object sender, FormClosingEventArgs e)
        {
            //only hide the window: it is shown again after the next file is read
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
