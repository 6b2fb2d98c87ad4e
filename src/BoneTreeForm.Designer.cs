namespace ActorX_Toolkit {
    partial class BoneTreeForm {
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
            this.boneTree = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // boneTree
            // 
            this.boneTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.boneTree.Name = "boneTree";
            this.boneTree.TabIndex = 0;
            // 
            // BoneTreeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 480);
            this.Controls.Add(this.boneTree);
            this.Name = "BoneTreeForm";
            this.ShowIcon = false;
            this.Text = "Bone Tree";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView boneTree;
    }
}
