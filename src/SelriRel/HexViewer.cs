/*
 * A form that lists a byte array as a hex dump and serves as the base for the payload viewers.
 * When shown, it builds the text lines on a worker thread through getContent. timer1 polls
 * contentLoaded so the list box is filled on the UI thread. Subclasses override getContent,
 * putContent and showPartHeader. Edited data reaching doUpdate is turned back into rawData by
 * putContent and passed up to ourParent, so edits travel from nested viewers to the ArchivePart.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace SelriRel
{
    public partial class HexViewer : Form, Parent
    {
        public byte[] rawData;
        /// <summary>
        /// The data the list shows: the same array as rawData here, and a derived form in
        /// subclasses.
        /// </summary>
        public byte[] processedData;
        /// <summary>
        /// Grows as needed and is trimmed to linePos once filled.
        /// </summary>
        public string[] lines = new string[1024];
        public int linePos = 0;
        public Parent ourParent;
        public Form visualization;
        public bool contentLoaded = false;

        public HexViewer()
        {
            InitializeComponent();
        }
        public HexViewer(byte[] rawData_) : this()
        {
            rawData = rawData_;
        }
        public HexViewer(ref byte[] rawData_, Parent ourParent_) : this()
        {
            rawData = rawData_;
            ourParent = ourParent_;
        }

        public virtual void showPartHeader()
        {
        }
        public virtual void getContent()
        {
            processedData = rawData;
            displayHexCode(ref lines, ref linePos, processedData, 0, processedData.Length);
            Array.Resize(ref lines, linePos);
            contentLoaded = true;
        }
        /// <summary>
        /// Here the edited data becomes rawData unchanged; subclasses rebuild their own format from
        /// it.
        /// </summary>
        public virtual void putContent()
        {
            rawData = processedData;
            lines = new string[24];
            linePos = 0;
            displayHexCode(ref lines, ref linePos, processedData, 0, processedData.Length);
            Array.Resize(ref lines, linePos);
        }
        public virtual void showLZMAPart()
        {
        }
        public virtual void removeCompression()
        {
        }

        /// <summary>
        /// Formats 16 bytes per line as offset, hex and ASCII, printing non-printable bytes as '.'.
        /// Example: 20 bytes from start 0 give (20+15)/16 = 2 lines, the second holding 4 bytes.
        /// The hex field is padded to 47 characters, the width of 16 bytes, so the text column
        /// lines up.
        /// </summary>
        public void displayHexCode(ref string[] lines, ref int linePos, byte[] data, int start, int length)
        {
            int nLines = (length + 15) / 16;
            if (linePos + nLines >= lines.Length)
            {// need more lines;
                Array.Resize(ref lines, linePos + nLines + 1024);
            }
            for (int pos = start; pos < start + length; pos += 16)
            {
                int n = Math.Min(16, start + length - pos);
                StringBuilder chars = new StringBuilder(16);
                for (int i = pos; i < pos + n; i++)
                {
                    chars.Append(data[i] >= 0x20 && data[i] < 0x7F ? (char)data[i] : '.');
                }
                lines[linePos++] = string.Format("{0:X8}  {1,-47}  {2}", pos, BitConverter.ToString(data, pos, n).Replace("-", " "), chars);
            }
        }

        /// <summary>
        /// getContent runs off the UI thread and must not touch controls; the timer calls
        /// refreshScreen once contentLoaded is set.
        /// </summary>
        private void HexViewer_Shown(object sender, EventArgs e)
        {
            Thread thread = new Thread(() => {
                getContent();
            });
            thread.Start();
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (contentLoaded)
            {
                timer1.Enabled = false;
                refreshScreen();
            }
        }

        public void refreshScreen()
        {
            hexLines.BeginUpdate();
            hexLines.Items.Clear();
            // Null entries left by skipped lines are shown as empty text.
            hexLines.Items.AddRange(Array.ConvertAll(lines, line => (object)(line ?? "")));
            hexLines.EndUpdate();
            viewLZMA.Visible = processedData.Length > 0 && processedData[0] == 0x5D;
            // Offered only for data of exactly 800 * 480 * 2 = 768000 bytes.
            viewLogo.Visible = processedData.Length == 800 * 480 * 2;
        }

        /// <summary>
        /// Called by child viewers with edited processedData; the rebuilt rawData is then passed on
        /// up the Parent chain.
        /// </summary>
        public void doUpdate(byte[] data)
        {
            processedData = data;
            putContent();
            refreshScreen();
            if (ourParent != null)
            {
                ourParent.doUpdate(rawData);
            }
        }

        private void partSelector_ValueChanged(object sender, EventArgs e)
        {
            showLZMAPart();
        }

        private void doRemoveCompression_Click(object sender, EventArgs e)
        {
            removeCompression();
        }

        private void viewContent_Click(object sender, EventArgs e)
        {
            // Only one child viewer can be open at a time; the clicked button picks the LZMA or
            // logo view, and each is given processedData and this form as Parent.
            if (visualization != null && !visualization.IsDisposed)
            {
                //pressed the button before closing the previous visualization
                return;
            }
            if (sender == viewLZMA)
            {
                visualization = new LZMAViewer(ref processedData, this);
            }
            else
            {
                visualization = new WeldatixLogo(ref processedData, this);
            }
            visualization.Text = Text;
            visualization.Show();
        }
    }
}
