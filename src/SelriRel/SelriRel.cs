/*
 * A Windows Forms window that loads a firmware archive, accepts it only if its device name is
 * DS1000Z, and lists each part in a table with its LZMA flag, CRC pairs, position and size. The
 * loaded archive is the state shared by every handler: readArchive sets it, and extract, save, hex
 * view and version change all act on it. Their buttons are enabled only after a load, so those
 * handlers rely on that order. A static logger gathers messages while parsing and is shown once
 * the table is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SelriRel
{
    public partial class SelriRel : Form
    {
        /// <summary>
        /// Set by readArchive and by nothing else; it is replaced even when the device check then
        /// rejects the file.
        /// </summary>
        Archive ourArchive = null;
        /// <summary>
        /// Keeps the last non-blank folder chosen, so a blank later choice reuses the previous one,
        /// or "" before any choice.
        /// </summary>
        string outFolder = "";
        /// <summary>
        /// Static so the static addLogMessage and addErrorMessage can reach it; it is only created
        /// in the constructor, so those calls need a form to exist first.
        /// </summary>
        public static Logger logger;

        public SelriRel()
        {
            InitializeComponent();
            logger = new Logger();
        }

        private void openInputFile_Click(object sender, EventArgs e)
        {
            openFileDialog1.ShowDialog();
        }
        public static void addLogMessage(string logMessage)
        {
            logger.addLogMessage(logMessage);
        }

        public static void addErrorMessage(string errorMessage)
        {
            logger.addErrorMessage(errorMessage);
        }

        /// <summary>
        /// Raised only when the user confirms a file; save and extract are enabled or disabled to
        /// match whether the archive was accepted.
        /// </summary>
        private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            fileName.Text = openFileDialog1.FileName;
            bool accepted = readArchive();
            saveFWfile.Enabled = accepted;
            extractFiles.Enabled = accepted;
        }

        private bool readArchive()
        {
            ourArchive = new Archive(fileName.Text);
            if (! ourArchive.deviceName.Equals("DS1000Z"))
            {
                MessageBox.Show(string.Format("Wrong device type: found {0} should be DS1000Z", ourArchive.deviceName));
                return false;
            }
            deviceName.Text = ourArchive.deviceName;
            fwVersion.Text = ourArchive.versionString;
            // More than two rows means parts from an earlier load are still shown, so the table is
            // reset to its header row before refilling.
            if (fileTable.RowCount > 2)
            {
                initFileTable();
            }
            // Each part goes into the last row and RowCount then grows by one; starting at 3 puts
            // the first part in row 2, the second in row 3, and so on.
            fileTable.RowCount = 3;
            fileTable.SuspendLayout();
            for (int k = 0; k < ourArchive.nArchParts; k++)
            {
                Label label;
                label = new System.Windows.Forms.Label() { Text = ourArchive.archiveParts[k].fileName, Size = new System.Drawing.Size(280, 16), TextAlign = ContentAlignment.MiddleLeft };
                // viewHex_DoubleClick finds the part by this label's text, so the text must stay
                // the exact part name.
                label.DoubleClick += new System.EventHandler(this.viewHex_DoubleClick);
                fileTable.Controls.Add(label, 0, fileTable.RowCount - 1);
                // The cell is left empty for parts with no LZMA sections.
                if (ourArchive.archiveParts[k].numLzmaParts > 0)
                {
                    label = new System.Windows.Forms.Label() { Text = "X", Size = new System.Drawing.Size(55, 25), TextAlign = ContentAlignment.MiddleCenter };
                    fileTable.Controls.Add(label, 1, fileTable.RowCount - 1);
                }

                // Columns 2–3 compare the table's CRC with the part's CRC, and columns 4–5 compare
                // the header CRC with the payload CRC; the second cell of each pair is coloured by
                // enterCRCinTable.
                enterCRCinTable(2, ourArchive.archiveParts[k].crc32FAT, ourArchive.archiveParts[k].crc32Part);
                enterCRCinTable(4, ourArchive.archiveParts[k].crc32PartHeader, ourArchive.archiveParts[k].crc32PartPayload);

                label = new System.Windows.Forms.Label() { Text = string.Format("{0}", ourArchive.archiveParts[k].startPos) };
                fileTable.Controls.Add(label, 6, fileTable.RowCount - 1);
                label = new System.Windows.Forms.Label() { Text = string.Format("{0}", ourArchive.archiveParts[k].fileLen) };
                fileTable.Controls.Add(label, 7, fileTable.RowCount - 1);

                fileTable.RowCount += 1;
            }
            fileTable.ResumeLayout();
            // Messages logged while the Archive was parsed are shown only after the table is
            // filled.
            if (logger.hasMessages())
            {
                logger.Show();
            }
            changeVersion.Enabled = true;
            return true;
        }

        /// <summary>
        /// Writes two CRCs as eight upper-case hex digits, e.g. 0x1a2b becomes "00001A2B"; the
        /// first cell is plain, and the second is green when both values are equal and salmon when
        /// they differ.
        /// </summary>
        private void enterCRCinTable(int column, uint crc1, uint crc2)
        {
            Label label;
            label = new System.Windows.Forms.Label() { Text = string.Format("{0:x8}", crc1).ToUpper(), TextAlign = ContentAlignment.MiddleLeft };
            fileTable.Controls.Add(label, column, fileTable.RowCount - 1);
            label = new System.Windows.Forms.Label() { Text = string.Format("{0:x8}", crc2).ToUpper(), TextAlign = ContentAlignment.MiddleLeft };
            if (crc1 == crc2)
            {
                label.BackColor = Color.LightGreen;
            }
            else
            {
                label.BackColor = Color.Salmon;
            }
            fileTable.Controls.Add(label, column + 1, fileTable.RowCount - 1);

        }

        private void extractFiles_Click(object sender, EventArgs e)
        {
            // A cancelled dialog extracts nothing.
            if (folderBrowserDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            if (! string.IsNullOrWhiteSpace(folderBrowserDialog1.SelectedPath))
            {
                outFolder = folderBrowserDialog1.SelectedPath;
                openInputFile.Enabled = true;
            }
            // Every part is written to outFolder, which may still be the folder from an earlier
            // extraction.
            for (int k = 0; k < ourArchive.nArchParts; k++)
            {
                ourArchive.archiveParts[k].extractFile(outFolder);
            }
        }

        private void SelriRel_Load(object sender, EventArgs e)
        {
            initFileTable();
        }

        private void initFileTable()
        {
            // Drops all controls, including those of earlier parts, and rebuilds only the header
            // row 0.
            fileTable.Controls.Clear();
            fileTable.RowCount = 0;
            fileTable.Controls.Add(new Label() { Text = "Filename" }, 0, 0);  // column 0
            fileTable.Controls.Add(new Label() { Text = "LZMA" }, 1, 0);      // column 1
            fileTable.Controls.Add(new Label() { Text = "CRC32 FAT" }, 2, 0); // column 2
            fileTable.Controls.Add(new Label() { Text = "CRC32 file" }, 3, 0); // column 3
            fileTable.Controls.Add(new Label() { Text = "CRC32 sub" }, 4, 0);  // column 4
            fileTable.Controls.Add(new Label() { Text = "CRC32 file" }, 5, 0); // column 5

            fileTable.Controls.Add(new Label() { Text = "Position" }, 6, 0);
            fileTable.Controls.Add(new Label() { Text = "Size" }, 7, 0);

        }


        /// <summary>
        /// Removes the controls in one row and moves each lower control up one row. Removing row 1
        /// of 4 moves rows 2 and 3 to rows 1 and 2 and leaves RowCount at 3. An index at or past
        /// RowCount does nothing. RowStyles must hold an entry for the last row, or RemoveAt
        /// throws.
        /// </summary>
        public void removeRow(TableLayoutPanel panel, int row_index_to_remove)
        {
            if (row_index_to_remove >= panel.RowCount)
                return;
            for (int col = 0; col < panel.ColumnCount; col++) // removing the actual controls
            {
                Control c = panel.GetControlFromPosition(col, row_index_to_remove);
                panel.Controls.Remove(c);
            }
            for (int i = row_index_to_remove + 1; i < panel.RowCount; i++)    // repositioning the controls
            {
                for (int j = 0; j < panel.ColumnCount; j++)
                {
                    var c = panel.GetControlFromPosition(j, i);
                    if (c != null)
                        panel.SetRow(c, i - 1);
                }
            }
            panel.RowStyles.RemoveAt(panel.RowCount - 1);  // system keeps track of control locations for each row
            panel.RowCount -= 1;
        }

        private void saveFWfile_Click(object sender, EventArgs e)
        {
            saveFileDialog1.ShowDialog();
        }

        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Writes the in-memory archive, including any version taken over by
            // differentVersionFile_FileOk.
            ourArchive.writeToFile(saveFileDialog1.FileName);
        }

        private void viewHex_DoubleClick(object sender, EventArgs e)
        {
            // show hex of the selected section
            var partName = ((Label)sender).Text;
            // Stops at the first part with a matching name, so with duplicate names only the first
            // one's hex is shown.
            for (int k = 0; k < ourArchive.nArchParts; k++)
            {
                if (partName.Equals(ourArchive.archiveParts[k].fileName))
                {
                    ourArchive.archiveParts[k].showHex();
                    return;
                }
            }

        }

        private void fileName_DoubleClick(object sender, EventArgs e)
        {
            ourArchive.showHex();
        }

        private void changeVersion_Click(object sender, EventArgs e)
        {
            differentVersionFile.ShowDialog();
        }

        private void differentVersionFile_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // read the firmware file holding the other version
            Archive otherArchive = new Archive(differentVersionFile.FileName);
            if (!otherArchive.deviceName.Equals(ourArchive.deviceName))
            {
                MessageBox.Show(string.Format("Wrong device type: found {0} should be {1}", otherArchive.deviceName, ourArchive.deviceName));
                return;
            }
            DialogResult dialogResult = MessageBox.Show(string.Format("Do you really want to change the firmware version from {0} to {1}?", ourArchive.versionString, otherArchive.versionString), "Change firmware verion", MessageBoxButtons.YesNo);
            if (dialogResult == DialogResult.Yes)
            {
                ourArchive.setNewVersion(otherArchive);
                // The label is refreshed from ourArchive, so it shows whatever version
                // setNewVersion actually stored.
                fwVersion.Text = ourArchive.versionString;
            }
        }
    }
}
