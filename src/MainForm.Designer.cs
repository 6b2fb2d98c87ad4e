namespace ActorX_Toolkit {
    partial class MainForm {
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
            this.fullFileInfoBtn = new System.Windows.Forms.Button();
            this.lightwaveConverterBtn = new System.Windows.Forms.Button();
            this.simpleFileInfoBtn = new System.Windows.Forms.Button();
            this.aboutBtn = new System.Windows.Forms.Button();
            this.boneTreeBtn = new System.Windows.Forms.Button();
            this.splitAnimationsBtn = new System.Windows.Forms.Button();
            this.mirrorAnimationsBtn = new System.Windows.Forms.Button();
            this.ueviewerLauncherBtn = new System.Windows.Forms.Button();
            this.deleteBonesBtn = new System.Windows.Forms.Button();
            this.bindPoseToPsaBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // fullFileInfoBtn
            // 
            this.fullFileInfoBtn.Location = new System.Drawing.Point(12, 41);
            this.fullFileInfoBtn.Name = "fullFileInfoBtn";
            this.fullFileInfoBtn.Size = new System.Drawing.Size(240, 23);
            this.fullFileInfoBtn.TabIndex = 0;
            this.fullFileInfoBtn.Text = "Full File Info...";
            this.fullFileInfoBtn.UseVisualStyleBackColor = true;
            this.fullFileInfoBtn.Click += new System.EventHandler(this.fullFileInfo_Click);
            // 
            // lightwaveConverterBtn
            // 
            this.lightwaveConverterBtn.Location = new System.Drawing.Point(12, 128);
            this.lightwaveConverterBtn.Name = "lightwaveConverterBtn";
            this.lightwaveConverterBtn.Size = new System.Drawing.Size(240, 23);
            this.lightwaveConverterBtn.TabIndex = 3;
            this.lightwaveConverterBtn.Text = "ActorX to Lightwave Converter...";
            this.lightwaveConverterBtn.UseVisualStyleBackColor = true;
            this.lightwaveConverterBtn.Click += new System.EventHandler(this.lightwaveConverterBtn_Click);
            // 
            // simpleFileInfoBtn
            // 
            this.simpleFileInfoBtn.Location = new System.Drawing.Point(12, 12);
            this.simpleFileInfoBtn.Name = "simpleFileInfoBtn";
            this.simpleFileInfoBtn.Size = new System.Drawing.Size(240, 23);
            this.simpleFileInfoBtn.TabIndex = 4;
            this.simpleFileInfoBtn.Text = "File Info...";
            this.simpleFileInfoBtn.UseVisualStyleBackColor = true;
            this.simpleFileInfoBtn.Click += new System.EventHandler(this.simpleFileInfo_Click);
            // 
            // aboutBtn
            // 
            this.aboutBtn.Location = new System.Drawing.Point(12, 292);
            this.aboutBtn.Name = "aboutBtn";
            this.aboutBtn.Size = new System.Drawing.Size(240, 23);
            this.aboutBtn.TabIndex = 5;
            this.aboutBtn.Text = "About QUANEDEX ActorX Toolkit";
            this.aboutBtn.UseVisualStyleBackColor = true;
            this.aboutBtn.Click += new System.EventHandler(this.aboutBtn_Click);
            // 
            // boneTreeBtn
            // 
            this.boneTreeBtn.Location = new System.Drawing.Point(12, 70);
            this.boneTreeBtn.Name = "boneTreeBtn";
            this.boneTreeBtn.Size = new System.Drawing.Size(240, 23);
            this.boneTreeBtn.TabIndex = 6;
            this.boneTreeBtn.Text = "Bone Tree...";
            this.boneTreeBtn.UseVisualStyleBackColor = true;
            this.boneTreeBtn.Click += new System.EventHandler(this.boneTree_Click);
            // 
            // splitAnimationsBtn
            // 
            this.splitAnimationsBtn.Location = new System.Drawing.Point(12, 99);
            this.splitAnimationsBtn.Name = "splitAnimationsBtn";
            this.splitAnimationsBtn.Size = new System.Drawing.Size(240, 23);
            this.splitAnimationsBtn.TabIndex = 7;
            this.splitAnimationsBtn.Text = "Split Animations...";
            this.splitAnimationsBtn.UseVisualStyleBackColor = true;
            this.splitAnimationsBtn.Click += new System.EventHandler(this.splitAnimations_Click);
            // 
            // mirrorAnimationsBtn
            // 
            this.mirrorAnimationsBtn.Enabled = false;
            this.mirrorAnimationsBtn.Location = new System.Drawing.Point(12, 157);
            this.mirrorAnimationsBtn.Name = "mirrorAnimationsBtn";
            this.mirrorAnimationsBtn.Size = new System.Drawing.Size(240, 23);
            this.mirrorAnimationsBtn.TabIndex = 8;
            this.mirrorAnimationsBtn.Text = "Mirror Animations..";
            this.mirrorAnimationsBtn.UseVisualStyleBackColor = true;
            this.mirrorAnimationsBtn.Click += new System.EventHandler(this.mirrorAnimations_Click);
            // 
            // ueviewerLauncherBtn
            // 
            this.ueviewerLauncherBtn.Enabled = false;
            this.ueviewerLauncherBtn.Location = new System.Drawing.Point(12, 186);
            this.ueviewerLauncherBtn.Name = "ueviewerLauncherBtn";
            this.ueviewerLauncherBtn.Size = new System.Drawing.Size(240, 23);
            this.ueviewerLauncherBtn.TabIndex = 9;
            this.ueviewerLauncherBtn.Text = "UE Viewer Launcher...";
            this.ueviewerLauncherBtn.UseVisualStyleBackColor = true;
            // 
            // deleteBonesBtn
            // 
            this.deleteBonesBtn.Enabled = false;
            this.deleteBonesBtn.Location = new System.Drawing.Point(12, 215);
            this.deleteBonesBtn.Name = "deleteBonesBtn";
            this.deleteBonesBtn.Size = new System.Drawing.Size(240, 23);
            this.deleteBonesBtn.TabIndex = 10;
            this.deleteBonesBtn.Text = "Delete Bones...";
            this.deleteBonesBtn.UseVisualStyleBackColor = true;
            this.deleteBonesBtn.Click += new System.EventHandler(this.deleteBonesBtn_Click);
            // 
            // bindPoseToPsaBtn
            // 
            this.bindPoseToPsaBtn.Enabled = false;
            this.bindPoseToPsaBtn.Location = new System.Drawing.Point(12, 244);
            this.bindPoseToPsaBtn.Name = "bindPoseToPsaBtn";
            this.bindPoseToPsaBtn.Size = new System.Drawing.Size(240, 23);
            this.bindPoseToPsaBtn.TabIndex = 11;
            this.bindPoseToPsaBtn.Text = "Bind Pose To PSA...";
            this.bindPoseToPsaBtn.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 327);
            this.Controls.Add(this.bindPoseToPsaBtn);
            this.Controls.Add(this.deleteBonesBtn);
            this.Controls.Add(this.ueviewerLauncherBtn);
            this.Controls.Add(this.mirrorAnimationsBtn);
            this.Controls.Add(this.splitAnimationsBtn);
            this.Controls.Add(this.boneTreeBtn);
            this.Controls.Add(this.aboutBtn);
            this.Controls.Add(this.simpleFileInfoBtn);
            this.Controls.Add(this.lightwaveConverterBtn);
            this.Controls.Add(this.fullFileInfoBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "QUANEDEX ActorX Toolkit";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button fullFileInfoBtn;
        private System.Windows.Forms.Button lightwaveConverterBtn;
        private System.Windows.Forms.Button simpleFileInfoBtn;
        private System.Windows.Forms.Button aboutBtn;
        private System.Windows.Forms.Button boneTreeBtn;
        private System.Windows.Forms.Button splitAnimationsBtn;
        private System.Windows.Forms.Button mirrorAnimationsBtn;
        private System.Windows.Forms.Button ueviewerLauncherBtn;
        private System.Windows.Forms.Button deleteBonesBtn;
        private System.Windows.Forms.Button bindPoseToPsaBtn;
    }
}
