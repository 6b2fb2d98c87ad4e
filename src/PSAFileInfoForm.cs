/*
 * Shows an animation file's chunks in a tree, built with PSKFileInfoForm.addChunk: the header, the
 * bones, the animation records, and then the keys split into one branch per animation.
 */
using System;
using System.Windows.Forms;

namespace ActorX_Toolkit
{
    public partial class PSAFileInfoForm : Form
    {
        public PSAFileInfoForm()
        {
            InitializeComponent();
        }

        public void ShowData(ActorX psaData)
        {
            Text = Text + " - " + psaData.info.Name;

            chunksTree.BeginUpdate();
            PSKFileInfoForm.addChunk(chunksTree.Nodes, psaData.fileHeader, new Object[0]);
            PSKFileInfoForm.addChunk(chunksTree.Nodes, psaData.bonesHeader, psaData.bonesData);
            PSKFileInfoForm.addChunk(chunksTree.Nodes, psaData.animInfoHeader, psaData.animInfoData);

            // Keys, grouped by the animation they belong to
            TreeNode keysNode = PSKFileInfoForm.addChunk(chunksTree.Nodes, psaData.animKeysHeader, new Object[0]);

            // keysNode is null when the file had no ANIMKEYS chunk, and then the loop does not
            // run. Keys keep their index within the whole chunk, so an animation starting at frame
            // 10 with 20 bones lists keys from 200 on.
            for (int a = 0; keysNode != null && a < psaData.animInfoHeader.DataCount; a++)
            {
                AnimInfoBinary anim = psaData.animInfoData[a];
                TreeNode animNode = keysNode.Nodes.Add(anim.Name);
                int firstKey = anim.FirstRawFrame * anim.TotalBones;

                for (int k = firstKey; k < firstKey + anim.NumRawFrames * anim.TotalBones; k++)
                    animNode.Nodes.Add(k + ": " + psaData.animKeysData[k]);
            }

            chunksTree.EndUpdate();
        }
    }
}
