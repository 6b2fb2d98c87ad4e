namespace ActorX_Toolkit {
    partial class MirrorAnimationsForm {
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
            this.animationsList = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // animationsList
            // 
            this.animationsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.animationsList.FormattingEnabled = true;
            this.animationsList.Name = "animationsList";
            this.animationsList.TabIndex = 0;
            // 
            // MirrorAnimationsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 320);
            this.Controls.Add(this.animationsList);
            this.Name = "MirrorAnimationsForm";
            this.ShowIcon = false;
            this.Text = "Mirror Animations";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox animationsList;
    }
}
