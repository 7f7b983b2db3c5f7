namespace SelriRel
{
    partial class HexViewer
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
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.partChoice = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.partSelector = new System.Windows.Forms.NumericUpDown();
            this.nParts = new System.Windows.Forms.Label();
            this.doRemoveCompression = new System.Windows.Forms.Button();
            this.viewLZMA = new System.Windows.Forms.Button();
            this.viewLogo = new System.Windows.Forms.Button();
            this.hexLines = new System.Windows.Forms.ListBox();
            this.partChoice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.partSelector)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // partChoice
            // 
            this.partChoice.Controls.Add(this.label1);
            this.partChoice.Controls.Add(this.partSelector);
            this.partChoice.Controls.Add(this.nParts);
            this.partChoice.Location = new System.Drawing.Point(12, 6);
            this.partChoice.Name = "partChoice";
            this.partChoice.Size = new System.Drawing.Size(200, 30);
            this.partChoice.TabIndex = 0;
            this.partChoice.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Part:";
            // 
            // partSelector
            // 
            this.partSelector.Location = new System.Drawing.Point(45, 3);
            this.partSelector.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.partSelector.Name = "partSelector";
            this.partSelector.Size = new System.Drawing.Size(70, 22);
            this.partSelector.TabIndex = 1;
            this.partSelector.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.partSelector.ValueChanged += new System.EventHandler(this.partSelector_ValueChanged);
            // 
            // nParts
            // 
            this.nParts.AutoSize = true;
            this.nParts.Location = new System.Drawing.Point(125, 6);
            this.nParts.Name = "nParts";
            this.nParts.Size = new System.Drawing.Size(30, 16);
            this.nParts.TabIndex = 2;
            this.nParts.Text = "of 1";
            // 
            // doRemoveCompression
            // 
            this.doRemoveCompression.Location = new System.Drawing.Point(220, 6);
            this.doRemoveCompression.Name = "doRemoveCompression";
            this.doRemoveCompression.Size = new System.Drawing.Size(160, 30);
            this.doRemoveCompression.TabIndex = 1;
            this.doRemoveCompression.Text = "Remove compression";
            this.doRemoveCompression.UseVisualStyleBackColor = true;
            this.doRemoveCompression.Visible = false;
            this.doRemoveCompression.Click += new System.EventHandler(this.doRemoveCompression_Click);
            // 
            // viewLZMA
            // 
            this.viewLZMA.Location = new System.Drawing.Point(390, 6);
            this.viewLZMA.Name = "viewLZMA";
            this.viewLZMA.Size = new System.Drawing.Size(160, 30);
            this.viewLZMA.TabIndex = 2;
            this.viewLZMA.Text = "View LZMA content";
            this.viewLZMA.UseVisualStyleBackColor = true;
            this.viewLZMA.Visible = false;
            this.viewLZMA.Click += new System.EventHandler(this.viewContent_Click);
            // 
            // viewLogo
            // 
            this.viewLogo.Location = new System.Drawing.Point(560, 6);
            this.viewLogo.Name = "viewLogo";
            this.viewLogo.Size = new System.Drawing.Size(160, 30);
            this.viewLogo.TabIndex = 3;
            this.viewLogo.Text = "View logo";
            this.viewLogo.UseVisualStyleBackColor = true;
            this.viewLogo.Visible = false;
            this.viewLogo.Click += new System.EventHandler(this.viewContent_Click);
            // 
            // hexLines
            // 
            this.hexLines.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hexLines.Font = new System.Drawing.Font("Courier New", 9F);
            this.hexLines.HorizontalScrollbar = true;
            this.hexLines.IntegralHeight = false;
            this.hexLines.Location = new System.Drawing.Point(12, 44);
            this.hexLines.Name = "hexLines";
            this.hexLines.Size = new System.Drawing.Size(776, 494);
            this.hexLines.TabIndex = 4;
            // 
            // HexViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 550);
            this.Controls.Add(this.hexLines);
            this.Controls.Add(this.viewLogo);
            this.Controls.Add(this.viewLZMA);
            this.Controls.Add(this.doRemoveCompression);
            this.Controls.Add(this.partChoice);
            this.Name = "HexViewer";
            this.Text = "HexViewer";
            this.Shown += new System.EventHandler(this.HexViewer_Shown);
            this.partChoice.ResumeLayout(false);
            this.partChoice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.partSelector)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.Timer timer1;
        protected System.Windows.Forms.Panel partChoice;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.NumericUpDown partSelector;
        protected System.Windows.Forms.Label nParts;
        protected System.Windows.Forms.Button doRemoveCompression;
        private System.Windows.Forms.Button viewLZMA;
        private System.Windows.Forms.Button viewLogo;
        private System.Windows.Forms.ListBox hexLines;
    }
}
