namespace ActorX_Toolkit {
    partial class DeleteBonesForm {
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
            this.bonesList = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // bonesList
            // 
            this.bonesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bonesList.FormattingEnabled = true;
            this.bonesList.Name = "bonesList";
            this.bonesList.TabIndex = 0;
            // 
            // DeleteBonesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 320);
            this.Controls.Add(this.bonesList);
            this.Name = "DeleteBonesForm";
            this.ShowIcon = false;
            this.Text = "Delete Bones";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox bonesList;
    }
}
