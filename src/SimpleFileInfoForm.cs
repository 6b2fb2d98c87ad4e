/*
 * Shows a short text summary of a loaded file, using record counts from the chunk headers, with
 * one set of counts for animation files and another for models.
 */
using System;
using System.Windows.Forms;

namespace ActorX_Toolkit
{
    public partial class SimpleFileInfoForm : Form
    {
        public SimpleFileInfoForm()
        {
            InitializeComponent();
        }

        public void ShowData(ActorX actx)
        {
            Text = Text + " - " + actx.info.Name;

            // Only the animation type name contains "PSA", so both model types take the else
            // branch. A chunk the file lacked shows a count of 0, since its header is still the
            // default.
            if (actx.info.Type.Contains("PSA"))
            {
                infoTextBox.Lines = new String[] {
                    "File: " + actx.info.Name,
                    "Type: " + actx.info.Type,
                    "Bones: " + actx.bonesHeader.DataCount,
                    "Animations: " + actx.animInfoHeader.DataCount,
                    "Keys: " + actx.animKeysHeader.DataCount };
            }
            else
            {
                infoTextBox.Lines = new String[] {
                    "File: " + actx.info.Name,
                    "Type: " + actx.info.Type,
                    "Points: " + actx.pointsHeader.DataCount,
                    "Wedges: " + actx.wedgesHeader.DataCount,
                    "Faces: " + (actx.info.areFaces32bit ? actx.faces32Header.DataCount : actx.facesHeader.DataCount),
                    "Materials: " + actx.materialHeader.DataCount,
                    "Bones: " + actx.bonesHeader.DataCount,
                    "Weights: " + actx.influencesHeader.DataCount,
                    "UV Sets: " + actx.info.uvSetsCount };
            }
        }
    }
}
