/*
 * Lists animation names in file order, so each list position equals that animation's index in
 * animInfoData.
 */
using System;
using System.Windows.Forms;

namespace ActorX_Toolkit
{
    public partial class MirrorAnimationsForm : Form
    {
        public MirrorAnimationsForm()
        {
            InitializeComponent();
        }

        public void ShowData(ActorX actx)
        {
            for (int i = 0; i < actx.animInfoHeader.DataCount; i++)
                animationsList.Items.Add(actx.animInfoData[i].Name);
        }
    }
}
