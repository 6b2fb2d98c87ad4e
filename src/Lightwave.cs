/*
 * Converts a loaded ActorX mesh into a binary LWO2 object file, and writes a text LWS scene
 * holding the first two bones of a skeleton. exportLWO first gathers material names, per-bone
 * weight lists and counts from the ActorX object. It then writes chunks in a fixed order: TAGS,
 * LAYR, PNTS, one or two TXUV maps, a WGHT map per weighted bone, POLS, PTAG and one SURF per
 * material. Each chunk size is computed before its data with the same helpers that later write it
 * (stringSize for padded strings, vxSize for variable-length indices), so sizes and writes must
 * stay in step. writeData does all binary output, reversing each number's bytes so a little-endian
 * machine writes big-endian values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ActorX_Toolkit
{
    public struct Vector3D
    {
        public double X;
        public double Y;
        public double Z;
    }

    /// <summary>
    /// Per-bone record for one WGHT vertex map. NameSize is the padded name length from stringSize,
    /// and PointsIdex and Weights are parallel lists of wedge indices and weights. ChunkSize is the
    /// VMAP body size, built in two passes in exportLWO.
    /// </summary>
    public struct PSK2LWO2Bones
    {
        public String Name;
        public int Index;
        public int NameSize;
        public int WeightsCnt;
        public List<int> PointsIdex;
        public List<float> Weights;
        public int ChunkSize;
    }

    struct DeleteBoneItem
    {
        private FNamedBoneBinary bone;
        private List<float> weights;
        private List<int> points;
    }

    class Lightwave
    {
        /// <summary>
        /// Multiplies every exported point coordinate, so a source X of 250 becomes 2.5 in the LWO
        /// file.
        /// </summary>
        float axScale = 0.01f;

        /// <summary>
        /// Writes the .lwo beside the source file, and FileMode.Create replaces any existing file
        /// of that name. The ActorX data must already be loaded, since only its headers and data
        /// arrays are read.
        /// </summary>
        public void exportLWO(ActorX axFile)
        {
            //**** GENERAL SETTINGS ****//

            // Open/Create destination file
            string destPath = axFile.info.Directory + "\\" + axFile.info.NameWithoutExtension + ".lwo";

            FileStream file = new FileStream(destPath, FileMode.Create, FileAccess.Write);
            BinaryWriter writer = new BinaryWriter(file);

            //**** COLLECT MATERIAL INFO ****//

            int matCnt = axFile.materialHeader.DataCount;
            
            // Names and their padded sizes are kept so the TAGS and SURF chunk sizes can be
            // computed without measuring again; the TAGS length is the sum of all padded names.
            String[] matNames = new String[matCnt];
            int[] matNameSizes = new int[matCnt];
            int totalMatNamSize = 0;

            for (int i = 0; i < matCnt; i++)
            {
                matNames[i] = axFile.materialsData[i].MaterialName;
                matNameSizes[i] = stringSize(matNames[i]);

                totalMatNamSize += matNameSizes[i];
            }

            //**** COLLECT GEOM INFO ****//

            int pntCnt = axFile.pointsHeader.DataCount;
            int wdgCnt = axFile.wedgesHeader.DataCount;

            // info.areFaces32bit picks the 16-bit or 32-bit face arrays, and the same flag chooses
            // the array at every later face access.
            int polyCnt = axFile.info.areFaces32bit ? axFile.faces32Header.DataCount : axFile.facesHeader.DataCount;

            //**** COLLECT BONE/WEIGHT INFO ****//

            int bonesCnt = axFile.bonesHeader.DataCount;
            int weightsCnt = axFile.influencesHeader.DataCount;

            //Get bones data needed for Lightwave format
            PSK2LWO2Bones[] LWBones = new PSK2LWO2Bones[bonesCnt];

            for (int i = 0; i < bonesCnt; i++)
            {
                FNamedBoneBinary bone = axFile.bonesData[i];

                LWBones[i].Name = bone.Name;
                LWBones[i].Index = i;

                LWBones[i].NameSize = stringSize(bone.Name);
                // The starting size covers the WGHT type tag (4 bytes), the dimension (2 bytes)
                // and the padded name; per-entry bytes are added once the weights are known. For a
                // bone named "Root" this gives 6 + 6 = 12.
                LWBones[i].ChunkSize = LWBones[i].NameSize + 6;

                LWBones[i].PointsIdex = new List<int>();
                LWBones[i].Weights = new List<float>();
            }

            // Get influences idexed by points
            List<VRawBoneInfluence>[] pntInfluences = new List<VRawBoneInfluence>[pntCnt];

            // Groups influences by point so each wedge can look up its weights directly. A point
            // with no influence keeps a null list, which the wedge loop below handles.
            for (int i = 0; i < weightsCnt; i++)
            {
                VRawBoneInfluence infl = axFile.influencesData[i];

                if (pntInfluences[infl.PointIndex] == null)
                    pntInfluences[infl.PointIndex] = new List<VRawBoneInfluence>();

                pntInfluences[infl.PointIndex].Add(infl);
            }

            // Fill weights lists
            for (int w = 0; w < wdgCnt; w++)
            {
                // One vertex is written per wedge, so weights are keyed by wedge index rather than
                // point index. Every wedge sharing a point receives a copy of that point's
                // influences.
                int pntIndex = axFile.info.areWedges32bit ? axFile.wedges32Data[w].PointIndex : axFile.wedgesData[w].PointIndex;

                // A null list means the point has no influence, and a count of 0 skips the inner
                // loop.
                int infCnt = pntInfluences[pntIndex] != null ? pntInfluences[pntIndex].Count : 0;

                for (int i = 0; i < infCnt; i++)
                {
                    VRawBoneInfluence infl = pntInfluences[pntIndex][i];

                    LWBones[infl.BoneIndex].PointsIdex.Add(w);
                    LWBones[infl.BoneIndex].Weights.Add(infl.Weight);
                }
            }

            // Complete data
            for (int i = 0; i < bonesCnt; i++)
            {
                LWBones[i].WeightsCnt = LWBones[i].PointsIdex.Count;
                // Each weight entry adds its index size (2 or 4 from vxSize) plus a 4-byte float.
                // Continuing the example, wedges 5 and 70000 grow the chunk from 12 to 12 + 6 + 8
                // = 26.
                LWBones[i].ChunkSize += LWBones[i].PointsIdex.Sum(p => vxSize(p) + 4);
            }

            //**** WRITE FILE ****//

            writeData("ID4", "FORM", writer);

            // Placeholder for the FORM size, because the file length is unknown until the end,
            // where the stream seeks back to offset 4 and overwrites it.
            writeData("U4", (uint)0, writer);
            writeData("ID4", "LWO2", writer);
            
            writeData("ID4", "TAGS", writer);
            // Each S0 writes exactly stringSize bytes, so this length matches the names written.
            // Tag order sets the index each PTAG entry refers to.
            writeData("U4", (uint)totalMatNamSize, writer);
            for (int i = 0; i < matCnt; i++)
            {
                writeData("S0", matNames[i], writer);
            }
            
            writeData("ID4", "LAYR", writer);
            // 18 bytes: two U2 fields, three F4 values and the 2-byte padded empty name.
            writeData("U4", (uint)18, writer);
            writeData("U2", (ushort)0, writer);
            writeData("U2", (ushort)0, writer);
            writeData("F4", (float)0, writer);
            writeData("F4", (float)0, writer); 
            writeData("F4", (float)0, writer);
            writeData("S0", "", writer);

            writeData("ID4", "PNTS", writer);
            // Three 4-byte floats per wedge, one point written per wedge.
            writeData("U4", (uint)(12 * wdgCnt), writer);

            if (axFile.info.areWedges32bit)
            {
                for (int i = 0; i < wdgCnt; i++)
                {
                    // Y and Z are swapped on output, and each coordinate is scaled by axScale.
                    writeData("F4", (float)(axFile.pointsData[axFile.wedges32Data[i].PointIndex].Point.X * axScale), writer);
                    writeData("F4", (float)(axFile.pointsData[axFile.wedges32Data[i].PointIndex].Point.Z * axScale), writer);
                    writeData("F4", (float)(axFile.pointsData[axFile.wedges32Data[i].PointIndex].Point.Y * axScale), writer);
                }
            }
            else
            {
                for (int i = 0; i < wdgCnt; i++)
                {
                    writeData("F4", (float)(axFile.pointsData[axFile.wedgesData[i].PointIndex].Point.X * axScale), writer);
                    writeData("F4", (float)(axFile.pointsData[axFile.wedgesData[i].PointIndex].Point.Z * axScale), writer);
                    writeData("F4", (float)(axFile.pointsData[axFile.wedgesData[i].PointIndex].Point.Y * axScale), writer);
                }
            }
            
            writeData("ID4", "VMAP", writer);
            // The size is the TXUV tag (4), the dimension (2) and the padded "Texture" name (8),
            // plus for each wedge a 2- or 4-byte index and two floats.
            writeData("U4", (uint)(14 + 8 * wdgCnt + Enumerable.Range(0, wdgCnt).Sum(vxSize)), writer);
            writeData("ID4", "TXUV", writer);
            writeData("U2", (ushort)2, writer);
            writeData("S0", "Texture", writer);
			
            if (axFile.info.areWedges32bit)
            {
                for (int i = 0; i < wdgCnt; i++)
                {
                    writeData("VX", i, writer);
                    writeData("F4", axFile.wedges32Data[i].U, writer);
                    // V is flipped as 1 - V, so a source V of 0.25 is written as 0.75.
                    writeData("F4", (float)(1.0 - axFile.wedges32Data[i].V), writer);
                }
            }
            else
            {
                for (int i = 0; i < wdgCnt; i++)
                {
                    writeData("VX", i, writer);
                    writeData("F4", axFile.wedgesData[i].U, writer);
                    writeData("F4", (float)(1.0 - axFile.wedgesData[i].V), writer);
                }
            }

            // The second UV map is written only when the model reports more than one UV set. Its
            // base size is 16 because "Texture2" pads to 10 bytes, and extraUVsData is read by
            // wedge index like the first map.
            if (axFile.info.uvSetsCount > 1)
            {
                writeData("ID4", "VMAP", writer);
                writeData("U4", (uint)(16 + 8 * wdgCnt + Enumerable.Range(0, wdgCnt).Sum(vxSize)), writer);
                writeData("ID4", "TXUV", writer);
                writeData("U2", (ushort)2, writer);
                writeData("S0", "Texture2", writer);

                for (int i = 0; i < wdgCnt; i++)
                {
                    writeData("VX", i, writer);
                    writeData("F4", (float)axFile.extraUVsData[i].X, writer);
                    writeData("F4", (float)(1.0 - axFile.extraUVsData[i].Y), writer);
                }
            }

            for (int i = 0; i < bonesCnt; i++)
            {
                PSK2LWO2Bones bone = LWBones[i];

                // A bone with no weighted wedges gets no VMAP, so its precomputed ChunkSize is not
                // written.
                if (bone.WeightsCnt > 0)
                {
                    writeData("ID4", "VMAP", writer);
                    writeData("U4", (uint)bone.ChunkSize, writer);
                    writeData("ID4", "WGHT", writer);
                    writeData("U2", (ushort)1, writer);
                    writeData("S0", bone.Name, writer);

                    for (int j = 0; j < bone.WeightsCnt; j++)
                    {
                        writeData("VX", bone.PointsIdex[j], writer);
                        writeData("F4", bone.Weights[j], writer);
                    }
                }
            }            
	        
	        writeData("ID4", "POLS", writer);
            // The size is the FACE tag (4) plus, per face, the 2-byte vertex count and the sizes
            // of its wedge indices. The sum covers every element of WedgeIndex while the loops
            // below write three, so the two agree when each face holds three indices.
            writeData("U4", (uint)(4 + (axFile.info.areFaces32bit ? axFile.faces32Data.Sum(f => 2 + f.WedgeIndex.Sum(vxSize)) : axFile.facesData.Sum(f => 2 + f.WedgeIndex.Sum(x => vxSize(x))))), writer);
	        writeData("ID4", "FACE", writer);

            if (axFile.info.areFaces32bit)
            {
                for (int i = 0; i < polyCnt; i++)
                {
                    // The vertex count of 3 precedes the wedge indices, which match the per-wedge
                    // PNTS layout.
                    writeData("U2", (ushort)3, writer);
                    writeData("VX", axFile.faces32Data[i].WedgeIndex[0], writer);
                    writeData("VX", axFile.faces32Data[i].WedgeIndex[1], writer);
                    writeData("VX", axFile.faces32Data[i].WedgeIndex[2], writer);
                }
            }
            else
            {
                for (int i = 0; i < polyCnt; i++)
                {
                    writeData("U2", (ushort)3, writer);
                    writeData("VX", (int)axFile.facesData[i].WedgeIndex[0], writer);
                    writeData("VX", (int)axFile.facesData[i].WedgeIndex[1], writer);
                    writeData("VX", (int)axFile.facesData[i].WedgeIndex[2], writer);
                }
            }

            writeData("ID4", "PTAG", writer);
            // The size is the SURF tag (4) plus, per face, its polygon index (2 or 4 bytes) and a
            // 2-byte tag index.
            writeData("U4", (uint)(4 + 2 * polyCnt + Enumerable.Range(0, polyCnt).Sum(vxSize)), writer);
            writeData("ID4", "SURF", writer);
            
            // Write faces material indices
            if (axFile.info.areFaces32bit)
            {
                for (int i = 0; i < polyCnt; i++)
                {
                    writeData("VX", i, writer);
                    // MatIndex is written as an index into the TAGS list, cast to 16 bits.
                    writeData("U2", (ushort)axFile.faces32Data[i].MatIndex, writer);
                }
            }
            else
            {
                for (int i = 0; i < polyCnt; i++)
                {
                    writeData("VX", i, writer);
                    writeData("U2", (ushort)axFile.facesData[i].MatIndex, writer);
                }
            }

            // Write materials data
            for (int i = 0; i < matCnt; i++)
            {
                writeData("ID4", "SURF", writer);
                // 32 fixed bytes: the empty source name (2), the COLR sub-chunk (4 + 2 + 14) and
                // the SMAN sub-chunk (4 + 2 + 4), plus the padded surface name.
                writeData("U4", (uint)(32 + matNameSizes[i]), writer);
                writeData("S0", matNames[i], writer);
                writeData("S0", "", writer);
                writeData("ID4", "COLR", writer);
                // Sub-chunk lengths are written as U2, unlike the U4 lengths of top-level chunks.
                writeData("U2", (ushort)14, writer);
                writeData("F4", 0.9f, writer);
                writeData("F4", 0.9f, writer);
                writeData("F4", 0.9f, writer);
                writeData("U2", (ushort)0, writer);
                writeData("ID4", "SMAN", writer);
                writeData("U2", (ushort)4, writer);
                writeData("F4", 1.56259f, writer);
            }

            // Write group size
            file.Seek(4, SeekOrigin.Begin);
            // The FORM size excludes the tag and the size field, hence minus 8. The seek moves the
            // shared stream, so the writer's next U4 overwrites the placeholder.
            writeData("U4", (uint)file.Length - 8u, writer);

            writer.Close();
            file.Close();
        }

        /// <summary>
        /// Writes a text scene next to the PSK file. Each of the first two bones gets one key per
        /// channel, taken from its bind position and orientation.
        /// </summary>
        public void exportLWS(ActorX psaFile, ActorX pskFile)
        {
            // Open/Create destination file
            string destPath = pskFile.info.Directory + "\\" + pskFile.info.NameWithoutExtension + ".lws";
            StreamWriter file = new StreamWriter(destPath);

            //**** WRITE FILE ****//
            file.WriteLine("LWSC");
            file.WriteLine("5");
            file.WriteLine();

            //null object
            file.WriteLine("AddNullObject 10000000 Skeleton");
            file.WriteLine();

            //bone0 (root), bone1
            int bonesCnt = 2;
            for (int i = 0; i < bonesCnt; i++)
            {
                FNamedBoneBinary bone = pskFile.bonesData[i];

                // Item IDs come from getLWSBoneIndex, so bone 1 becomes 40010000.
                file.WriteLine("AddBone " + getLWSBoneIndex(4, i, 0));
                file.WriteLine("BoneName " + bone.Name);

                // The Euler angles are multiplied by 180/π to get degrees, so π/2 becomes 90.
                double[] rot = bone.BonePos.Orientation.ToEuler();
                rot[0] *= 180 / Math.PI;
                rot[1] *= 180 / Math.PI;
                rot[2] *= 180 / Math.PI;

                file.WriteLine("BoneWeightMapName " + pskFile.bonesData[i].Name);
                file.WriteLine("BoneWeightMapOnly 1");
                file.WriteLine("BoneType " + 1);
                file.WriteLine("");
                file.WriteLine("BoneMotion");
                file.WriteLine("NumChannels 9");

                file.WriteLine("Channel 0");
                file.WriteLine("{ Envelope");
                file.WriteLine("  1");
                // Channels 0 to 2 hold position, 3 to 5 rotation in degrees, and 6 to 8 a constant
                // scale of 1. Invariant culture keeps a decimal point rather than a comma in every
                // locale.
                file.WriteLine("  Key " + bone.BonePos.Position.X.ToString(CultureInfo.InvariantCulture) + " 0 0 0 0 0 0 0 0");
                file.WriteLine("  Behaviors 1 1");
                file.WriteLine("}");

                file.WriteLine("Channel 1");
                file.WriteLine("{ Envelope");
                file.WriteLine("  1");
                file.WriteLine("  Key " + bone.BonePos.Position.Y.ToString(CultureInfo.InvariantCulture) + " 0 0 0 0 0 0 0 0");
                file.WriteLine("  Behaviors 1 1");
                file.WriteLine("}");

                file.WriteLine("Channel 2");
                file.WriteLine("{ Envelope");
                file.WriteLine("  1");
                file.WriteLine("  Key " + bone.BonePos.Position.Z.ToString(CultureInfo.InvariantCulture) + " 0 0 0 0 0 0 0 0");
                file.WriteLine("  Behaviors 1 1");
                file.WriteLine("}");

                file.WriteLine("Channel 3");
                file.WriteLine("{ Envelope");
                file.WriteLine("  1");
                file.WriteLine("  Key " + rot[0].ToString(CultureInfo.InvariantCulture) + " 0 0 0 0 0 0 0 0");
                file.WriteLine("  Behaviors 1 1");
                file.WriteLine("}");

                file.WriteLine("Channel 4");
                file.WriteLine("{ Envelope");
                file.WriteLine("  1");
                file.WriteLine("  Key " + rot[1].ToString(CultureInfo.InvariantCulture) + " 0 0 0 0 0 0 0 0");
                file.WriteLine("  Behaviors 1 1");
                file.WriteLine("}");

                file.WriteLine("Channel 5");
                file.WriteLine("{ Envelope");
                file.WriteLine("  1");
                file.WriteLine("  Key " + rot[2].ToString(CultureInfo.InvariantCulture) + " 0 0 0 0 0 0 0 0");
                file.WriteLine("  Behaviors 1 1");
                file.WriteLine("}");

                //Scaling not supported by PSK/PSA
                file.WriteLine("Channel 6");
                file.WriteLine("{ Envelope");
                file.WriteLine("  1");
                file.WriteLine("  Key 1 0 0 0 0 0 0 0 0");
                file.WriteLine("  Behaviors 1 1");
                file.WriteLine("}");

                file.WriteLine("Channel 7");
                file.WriteLine("{ Envelope");
                file.WriteLine("  1");
                file.WriteLine("  Key 1 0 0 0 0 0 0 0 0");
                file.WriteLine("  Behaviors 1 1");
                file.WriteLine("}");

                file.WriteLine("Channel 8");
                file.WriteLine("{ Envelope");
                file.WriteLine("  1");
                file.WriteLine("  Key 1 0 0 0 0 0 0 0 0");
                file.WriteLine("  Behaviors 1 1");
                file.WriteLine("}");

                file.WriteLine("");
                
                // The first bone is parented to the null object with ID 10000000. Later bones use
                // their ParentIndex, formatted the same way as their own IDs.
                if (i == 0)
                {
                    file.WriteLine("ParentItem 10000000");
                }
                else
                {
                    file.WriteLine("ParentItem " + getLWSBoneIndex(4, bone.ParentIndex, 0));
                }

                file.WriteLine();
            }

            file.Close();
        }

        /// <summary>
        /// Builds a hex item ID from one digit of type, three of bone index and four of owner
        /// index: type 4, bone 1, owner 0 gives "40010000". The X formats only pad, so larger
        /// values produce longer strings.
        /// </summary>
        private String getLWSBoneIndex(int type, int boneIndex, int belongsToIndex)
        {
            return type.ToString("X1") + boneIndex.ToString("X3") + belongsToIndex.ToString("X4");
        }

        /// <summary>
        /// Writes one value in the named LWO2 type. data must be boxed as the exact type its case
        /// unboxes (short, int, ushort, uint, float or string), or the cast throws
        /// InvalidCastException. A type name with no case writes nothing.
        /// </summary>
        private void writeData(string type, Object data, BinaryWriter bw)
        {
            switch (type)
            {
                case "ID4":
                    byte[] newchunk = Encoding.ASCII.GetBytes((String)data);
                    bw.Write(newchunk);
                    break;
                case "I2":
                    // BitConverter yields host byte order, and reversing it gives big-endian
                    // output on a little-endian machine.
                    byte[] sval = BitConverter.GetBytes((short)data);
                    Array.Reverse(sval);
                    bw.Write(sval);
                    break;
                case "I4":
                    byte[] lval = BitConverter.GetBytes((int)data);
                    Array.Reverse(lval);
                    bw.Write(lval);
                    break;
                case "U2":
                    byte[] wval = BitConverter.GetBytes((ushort)data);
                    Array.Reverse(wval);
                    bw.Write(wval);
                    break;
                case "U4":
                    byte[] ulval = BitConverter.GetBytes((uint)data);
                    Array.Reverse(ulval);
                    bw.Write(ulval);
                    break;
                case "F4":
                    byte[] fval = BitConverter.GetBytes((float)data);
                    Array.Reverse(fval);
                    bw.Write(fval);
                    break;
                case "VX":
                    // Small indices take two bytes and larger ones four bytes with the top byte
                    // set to FF: 300 is written as 01 2C, and 70000 as FF 01 11 70.
                    if (vxSize((int)data) == 2)
                        writeData("U2", (ushort)(int)data, bw);
                    else
                        writeData("U4", 0xFF000000u | (uint)(int)data, bw);
                    break;
                case "S0":
                    // Writes the ASCII bytes into a zeroed buffer of stringSize length, so "abc"
                    // becomes 61 62 63 00 and "ab" becomes 61 62 00 00.
                    byte[] str = Encoding.ASCII.GetBytes((String)data);
                    byte[] empty = new byte[stringSize((String)data)];
                    str.CopyTo(empty, 0);
                    bw.Write(empty);
                    break;
            }
        }

        private int vxSize(int index)
        {
            // Indices below 0xFF00 fit in two bytes; anything else needs the 4-byte form.
            return index < 0xFF00 ? 2 : 4;
        }

        private int stringSize(String str)
        {
            // Adds a terminating zero and pads to an even length: "ab" gives 4, "abc" gives 4, and
            // "" gives 2.
            if (str.Length % 2 == 0) //even
                return str.Length + 2;
            else //odd
                return str.Length + 1;
        }
    }
}
