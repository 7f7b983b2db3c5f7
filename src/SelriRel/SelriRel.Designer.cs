namespace SelriRel
{
    partial class SelriRel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.openInputFile = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.fileName = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.deviceName = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.fwVersion = new System.Windows.Forms.Label();
            this.extractFiles = new System.Windows.Forms.Button();
            this.fileTable = new System.Windows.Forms.TableLayoutPanel();
            this.saveFWfile = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.label4 = new System.Windows.Forms.Label();
            this.changeVersion = new System.Windows.Forms.Button();
            this.differentVersionFile = new System.Windows.Forms.OpenFileDialog();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // openInputFile
            // 
            this.openInputFile.Location = new System.Drawing.Point(28, 25);
            this.openInputFile.Name = "openInputFile";
            this.openInputFile.Size = new System.Drawing.Size(140, 30);
            this.openInputFile.TabIndex = 0;
            this.openInputFile.Text = "open firmware file";
            this.openInputFile.UseVisualStyleBackColor = true;
            this.openInputFile.Click += new System.EventHandler(this.openInputFile_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.AddExtension = false;
            this.openFileDialog1.Filter = "Weldatix FW|*.GEL";
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // fileName
            // 
            this.fileName.AutoSize = true;
            this.fileName.Location = new System.Drawing.Point(277, 25);
            this.fileName.Name = "fileName";
            this.fileName.Size = new System.Drawing.Size(38, 16);
            this.fileName.TabIndex = 1;
            this.fileName.Text = "none";
            this.fileName.DoubleClick += new System.EventHandler(this.fileName_DoubleClick);
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.SelectedPath = "D:\\";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(207, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "Input file:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(207, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Device:";
            // 
            // deviceName
            // 
            this.deviceName.AutoSize = true;
            this.deviceName.Location = new System.Drawing.Point(277, 53);
            this.deviceName.Name = "deviceName";
            this.deviceName.Size = new System.Drawing.Size(27, 16);
            this.deviceName.TabIndex = 5;
            this.deviceName.Text = "n/a";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(207, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "Version:";
            // 
            // fwVersion
            // 
            this.fwVersion.AutoSize = true;
            this.fwVersion.Location = new System.Drawing.Point(277, 83);
            this.fwVersion.Name = "fwVersion";
            this.fwVersion.Size = new System.Drawing.Size(27, 16);
            this.fwVersion.TabIndex = 7;
            this.fwVersion.Text = "n/a";
            // 
            // extractFiles
            // 
            this.extractFiles.Enabled = false;
            this.extractFiles.Location = new System.Drawing.Point(860, 69);
            this.extractFiles.Name = "extractFiles";
            this.extractFiles.Size = new System.Drawing.Size(140, 38);
            this.extractFiles.TabIndex = 8;
            this.extractFiles.Text = "extract files";
            this.extractFiles.UseVisualStyleBackColor = true;
            this.extractFiles.Click += new System.EventHandler(this.extractFiles_Click);
            // 
            // fileTable
            // 
            this.fileTable.AutoScroll = true;
            this.fileTable.BackColor = System.Drawing.SystemColors.Window;
            this.fileTable.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.fileTable.ColumnCount = 8;
            this.fileTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.fileTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.fileTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.fileTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.fileTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.fileTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.fileTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.fileTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.fileTable.Location = new System.Drawing.Point(12, 113);
            this.fileTable.Name = "fileTable";
            this.fileTable.RowCount = 3;
            this.fileTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.fileTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 2F));
            this.fileTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.fileTable.Size = new System.Drawing.Size(989, 376);
            this.fileTable.TabIndex = 11;
            // 
            // saveFWfile
            // 
            this.saveFWfile.Enabled = false;
            this.saveFWfile.Location = new System.Drawing.Point(28, 69);
            this.saveFWfile.Name = "saveFWfile";
            this.saveFWfile.Size = new System.Drawing.Size(140, 30);
            this.saveFWfile.TabIndex = 13;
            this.saveFWfile.Text = "save firmware file";
            this.saveFWfile.UseVisualStyleBackColor = true;
            this.saveFWfile.Click += new System.EventHandler(this.saveFWfile_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "GEL";
            this.saveFileDialog1.Filter = "Weldatix FW|*.GEL";
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 493);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(279, 16);
            this.label4.TabIndex = 14;
            this.label4.Text = "Double click on file names to visualize content";
            // 
            // changeVersion
            // 
            this.changeVersion.Enabled = false;
            this.changeVersion.Location = new System.Drawing.Point(419, 69);
            this.changeVersion.Name = "changeVersion";
            this.changeVersion.Size = new System.Drawing.Size(119, 34);
            this.changeVersion.TabIndex = 15;
            this.changeVersion.Text = "Change version";
            this.changeVersion.UseVisualStyleBackColor = true;
            this.changeVersion.Visible = false;
            this.changeVersion.Click += new System.EventHandler(this.changeVersion_Click);
            // 
            // differentVersionFile
            // 
            this.differentVersionFile.FileName = "DS1000ZUpdate.GEL";
            this.differentVersionFile.Filter = "GEL file|*.GEL";
            this.differentVersionFile.FileOk += new System.ComponentModel.CancelEventHandler(this.differentVersionFile_FileOk);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.Red;
            this.label5.Location = new System.Drawing.Point(603, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(210, 24);
            this.label5.TabIndex = 16;
            this.label5.Text = "Use at your own risk!!";
            // 
            // SelriRel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1012, 518);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.changeVersion);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.saveFWfile);
            this.Controls.Add(this.fileTable);
            this.Controls.Add(this.extractFiles);
            this.Controls.Add(this.fwVersion);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.deviceName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.fileName);
            this.Controls.Add(this.openInputFile);
            this.Name = "SelriRel";
            this.Text = "Selrirel";
            this.Load += new System.EventHandler(this.SelriRel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button openInputFile;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label fileName;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label deviceName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label fwVersion;
        private System.Windows.Forms.Button extractFiles;
        private System.Windows.Forms.TableLayoutPanel fileTable;
        private System.Windows.Forms.Button saveFWfile;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button changeVersion;
        private System.Windows.Forms.OpenFileDialog differentVersionFile;
        private System.Windows.Forms.Label label5;
    }
}
