/*
 * Shows a loaded file's bones as a tree, each bone nested under the bone its ParentIndex names.
 */
using System;
using System.Windows.Forms;

namespace ActorX_Toolkit
{
    public partial class BoneTreeForm : Form
    {
        public BoneTreeForm()
        {
            InitializeComponent();
        }

        public void ShowData(ActorX actx)
        {
            Text = Text + " - " + actx.info.Name;

            // All nodes are created before any is attached, so a bone can be attached even when
            // its parent has a higher index.
            TreeNode[] nodes = new TreeNode[actx.bonesHeader.DataCount];

            for (int i = 0; i < nodes.Length; i++)
                nodes[i] = new TreeNode(actx.bonesData[i].Name);

            // Bone 0 is the root, every other bone stands under its parent
            for (int i = 0; i < nodes.Length; i++)
            {
                if (i == 0)
                    boneTree.Nodes.Add(nodes[i]);
                else
                    nodes[actx.bonesData[i].ParentIndex].Nodes.Add(nodes[i]);
            }

            boneTree.ExpandAll();
        }
    }
}
