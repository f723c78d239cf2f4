namespace LibWatchdog
{
    partial class LogoBanner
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogoBanner));
            this._mainPic = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._mainPic)).BeginInit();
            this.SuspendLayout();
            // 
            // _mainPic
            // 
            this._mainPic.Dock = System.Windows.Forms.DockStyle.Right;
            this._mainPic.ErrorImage = null;
            this._mainPic.Image = ((System.Drawing.Image)(resources.GetObject("_mainPic.Image")));
            this._mainPic.InitialImage = ((System.Drawing.Image)(resources.GetObject("_mainPic.InitialImage")));
            this._mainPic.Location = new System.Drawing.Point(-1039, 0);
            this._mainPic.Name = "_mainPic";
            this._mainPic.Size = new System.Drawing.Size(2000, 50);
            this._mainPic.TabIndex = 0;
            this._mainPic.TabStop = false;
            // 
            // LogoBanner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this._mainPic);
            this.Name = "LogoBanner";
            this.Size = new System.Drawing.Size(961, 50);
            ((System.ComponentModel.ISupportInitialize)(this._mainPic)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox _mainPic;
    }
}
