/*
 * Lists a model file's chunks in a tree through addChunk, using the 16-bit or 32-bit wedge and
 * face arrays as load flagged them.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace ActorX_Toolkit
{
    public partial class PSKFileInfoForm : Form
    {
        public PSKFileInfoForm()
        {
            InitializeComponent();
        }

        public void ShowData(ActorX actx)
        {
            Text = Text + " - " + actx.info.Name;

            // BeginUpdate holds back redraws until EndUpdate while many nodes are added.
            chunksTree.BeginUpdate();
            addChunk(chunksTree.Nodes, actx.fileHeader, new Object[0]);
            addChunk(chunksTree.Nodes, actx.pointsHeader, actx.pointsData);

            if (actx.info.areWedges32bit)
                addChunk(chunksTree.Nodes, actx.wedgesHeader, actx.wedges32Data);
            else
                addChunk(chunksTree.Nodes, actx.wedgesHeader, actx.wedgesData);

            if (actx.info.areFaces32bit)
                addChunk(chunksTree.Nodes, actx.faces32Header, actx.faces32Data);
            else
                addChunk(chunksTree.Nodes, actx.facesHeader, actx.facesData);

            addChunk(chunksTree.Nodes, actx.materialHeader, actx.materialsData);
            addChunk(chunksTree.Nodes, actx.bonesHeader, actx.bonesData);
            addChunk(chunksTree.Nodes, actx.influencesHeader, actx.influencesData);

            // Shown only when at least one EXTRAUVS chunk was read; each UV is turned into text
            // first.
            if (actx.info.uvSetsCount > 1)
                addChunk(chunksTree.Nodes, actx.extraUVsHeader, Array.ConvertAll(actx.extraUVsData, uv => "U: " + (float)uv.X + "  V: " + (float)uv.Y));

            chunksTree.EndUpdate();
        }

        // One node a chunk that was read: its header, then one child a record
        internal static TreeNode addChunk(TreeNodeCollection nodes, VChunkHeader header, IEnumerable records)
        {
            // The check comes before the records are touched, so a chunk that was never read,
            // whose array is still null, is not enumerated. The null return tells callers that no
            // node was made.
            if (header.ChunkID == null)
                return null;

            TreeNode chunkNode = nodes.Add(header.ToString());
            int i = 0;

            foreach (Object record in records)
                chunkNode.Nodes.Add(i++ + ": " + record);

            return chunkNode;
        }
    }
}
