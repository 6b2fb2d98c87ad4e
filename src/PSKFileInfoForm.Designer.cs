namespace ActorX_Toolkit {
    partial class PSKFileInfoForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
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
        private void InitializeComponent() {
            this.chunksTree = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // chunksTree
            // 
            this.chunksTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chunksTree.Name = "chunksTree";
            this.chunksTree.TabIndex = 0;
            // 
            // PSKFileInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.chunksTree);
            this.Name = "PSKFileInfoForm";
            this.ShowIcon = false;
            this.Text = "Full File Info";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView chunksTree;
    }
}
