namespace SelriRel
{
    partial class WeldatixLogo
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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.loadImage = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.fileName = new System.Windows.Forms.Label();
            this.saveImage = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(21, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(1114, 624);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // loadImage
            // 
            this.loadImage.Location = new System.Drawing.Point(182, 662);
            this.loadImage.Name = "loadImage";
            this.loadImage.Size = new System.Drawing.Size(155, 37);
            this.loadImage.TabIndex = 1;
            this.loadImage.Text = "Change image";
            this.loadImage.UseVisualStyleBackColor = true;
            this.loadImage.Click += new System.EventHandler(this.loadImage_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // fileName
            // 
            this.fileName.AutoSize = true;
            this.fileName.Location = new System.Drawing.Point(363, 672);
            this.fileName.Name = "fileName";
            this.fileName.Size = new System.Drawing.Size(137, 16);
            this.fileName.TabIndex = 2;
            this.fileName.Text = "logo from firmware file";
            // 
            // saveImage
            // 
            this.saveImage.Location = new System.Drawing.Point(21, 662);
            this.saveImage.Name = "saveImage";
            this.saveImage.Size = new System.Drawing.Size(155, 37);
            this.saveImage.TabIndex = 3;
            this.saveImage.Text = "Save to file";
            this.saveImage.UseVisualStyleBackColor = true;
            this.saveImage.Click += new System.EventHandler(this.saveImage_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "BMP";
            this.saveFileDialog1.FileName = "logo.bmp";
            this.saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // WeldatixLogo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1151, 714);
            this.Controls.Add(this.saveImage);
            this.Controls.Add(this.fileName);
            this.Controls.Add(this.loadImage);
            this.Controls.Add(this.pictureBox1);
            this.Name = "WeldatixLogo";
            this.Text = "Weldatix logo";
            this.Shown += new System.EventHandler(this.weldatixLogo_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button loadImage;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label fileName;
        private System.Windows.Forms.Button saveImage;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
