/*
 * Drives the toolkit's main window. Each button handler asks for a file with an OpenFileDialog and
 * loads it into a new ActorX object. Only when load returns true does it open a viewer form
 * through ShowData or run an export or split directly. Handlers share no state, and every click
 * loads its own copy of the file.
 */
using System;
using System.Windows.Forms;

namespace ActorX_Toolkit
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Appended to the window title and shown in the About box.
        /// </summary>
        public String appVersion = "1.0b2";

        public MainForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets the base title this text is appended to.
            Text = Text + " " + appVersion;
        }

        private void simpleFileInfo_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The filter is pairs of label|patterns, and the first pair, listing PSK, PSKX and PSA
            // together, is the default.
            openFileDialog.Filter = "All Formats|*.PSK;*.PSKX;*.PSA|ActorX Model|*.PSK|UE Viewer Model|*.PSKX|ActorX Animations|*.PSA|All Files|*.*";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                ActorX_Toolkit.ActorX actx = new ActorX_Toolkit.ActorX();

                // A false result from load ends the click with nothing shown.
                if (actx.load(openFileDialog.FileName))
                {
                    SimpleFileInfoForm frm_simpleInfo = new SimpleFileInfoForm();
                    frm_simpleInfo.Show();
                    frm_simpleInfo.ShowData(actx);
                }
            }
        }

        private void fullFileInfo_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "All Formats|*.PSK;*.PSKX;*.PSA|ActorX Model|*.PSK|UE Viewer Model|*.PSKX|ActorX Animations|*.PSA|All Files|*.*";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Upper-casing lets .psk and .PSK match alike. Any other extension, such as one
                // picked through All Files, matches no case, so the click ends with nothing
                // loaded.
                String ext = System.IO.Path.GetExtension(openFileDialog.FileName).ToUpperInvariant();

                switch (ext)
                {
                    case ".PSK":
                    case ".PSKX":
                        ActorX_Toolkit.ActorX actx = new ActorX_Toolkit.ActorX();

                        if (actx.load(openFileDialog.FileName))
                        {
                            PSKFileInfoForm frm_fileInfo = new PSKFileInfoForm();
                            frm_fileInfo.Show();
                            frm_fileInfo.ShowData(actx);
                        }
                        break;
                    case ".PSA":
                        ActorX_Toolkit.ActorX psaData = new ActorX_Toolkit.ActorX();

                        // Same load-then-show steps as the model case, with the animation info
                        // form.
                        if (psaData.load(openFileDialog.FileName))
                        {
                            PSAFileInfoForm frm_fileInfo = new PSAFileInfoForm();
                            frm_fileInfo.Show();
                            frm_fileInfo.ShowData(psaData);
                        }
                        break;
                }
            }
        }

        private void lightwaveConverterBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "All Formats|*.PSK;*.PSKX;*.PSA|ActorX Model|*.PSK|UE Viewer Model|*.PSKX|ActorX Animations|*.PSA|All Files|*.*";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                ActorX_Toolkit.ActorX actx = new ActorX_Toolkit.ActorX();

                if (actx.load(openFileDialog.FileName))
                {
                    // PSA files stop here with a message. Only model files reach exportLWO, which
                    // writes the .lwo beside the source file without any further prompt.
                    if (actx.info.Type.Contains("PSA"))
                    {
                        MessageBox.Show("PSA to LWS (Lightwave scene) under development");
                        return;
                    }

                    Lightwave lightwave = new Lightwave();
                    lightwave.exportLWO(actx);
                }
            }
        }

        private void boneTree_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "All Formats|*.PSK;*.PSKX;*.PSA|ActorX Model|*.PSK|UE Viewer Model|*.PSKX|ActorX Animations|*.PSA|All Files|*.*";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                ActorX_Toolkit.ActorX actx = new ActorX_Toolkit.ActorX();

                if (actx.load(openFileDialog.FileName))
                {
                    BoneTreeForm frm_boneTree = new BoneTreeForm();
                    frm_boneTree.Show();
                    frm_boneTree.ShowData(actx);
                }
            }
        }

        private void splitAnimations_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Only animation files are offered by default, but the loaded file is passed to
            // SplitAnimations without any type check here.
            openFileDialog.Filter = "ActorX Animations|*.PSA|All Files|*.*";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                ActorX_Toolkit.ActorX actx = new ActorX_Toolkit.ActorX();

                if (actx.load(openFileDialog.FileName))
                {
                    actx.SplitAnimations();
                }
            }
        }

        private void mirrorAnimations_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "ActorX Animations|*.PSA|All Files|*.*";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                ActorX_Toolkit.ActorX actx = new ActorX_Toolkit.ActorX();

                if (actx.load(openFileDialog.FileName))
                {
                    // Opens the mirror form for the loaded animation file.
                    MirrorAnimationsForm frm_mirror = new MirrorAnimationsForm();
                    frm_mirror.Show();
                    frm_mirror.ShowData(actx);
                }
            }
        }

        private void deleteBonesBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // This filter leaves out PSA files, unlike the info and converter handlers.
            openFileDialog.Filter = "All Formats|*.PSK;*.PSKX|ActorX Model|*.PSK|UE Viewer Model|*.PSKX|All Files|*.*";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                ActorX_Toolkit.ActorX actx = new ActorX_Toolkit.ActorX();

                if (actx.load(openFileDialog.FileName))
                {
                    DeleteBonesForm frm = new DeleteBonesForm();
                    frm.Show();
                    frm.ShowData(actx);
                }
            }
        }

        private void aboutBtn_Click(object sender, EventArgs e)
        {
            // Builds the About text from appVersion and fixed lines joined with \n\r breaks.
            MessageBox.Show("QUANEDEX ActorX Toolkit\n\rVersion " + appVersion + "\n\r©2012 Sam Porter\n\rsam.porter@example.com",
                            "About QUANEDEX ActorX Toolkit");
        }
    }
}
