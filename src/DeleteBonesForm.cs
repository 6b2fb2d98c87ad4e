/*
 * Lists bone names in file order, so each list position equals that bone's index in bonesData.
 */
using System;
using System.Windows.Forms;

namespace ActorX_Toolkit
{
    public partial class DeleteBonesForm : Form
    {
        public DeleteBonesForm()
        {
            InitializeComponent();
        }

        public void ShowData(ActorX actx)
        {
            for (int i = 0; i < actx.bonesHeader.DataCount; i++)
                bonesList.Items.Add(actx.bonesData[i].Name);
        }
    }
}
