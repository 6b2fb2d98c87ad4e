/*
 * Builds small PSK and PSA files byte by byte in a fresh temporary folder, loads them through
 * ActorX.load, and checks the Lightwave export, the info and bone-tree forms and the per-animation
 * split. The chunk, text and bones helpers write 32-byte chunk headers and fixed-size records, so
 * each DataSize passed to chunk must equal the bytes its loop then writes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ActorX_Toolkit.Tests
{
    public class ActorXToolkitTests
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own empty folder for the
        /// fixed file names.
        /// </summary>
        private readonly String dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "actorx-" + Guid.NewGuid())).FullName;

        // A model: 3 points, 4 wedges (or more), 2 faces on the last wedges, 2 materials, an unknown chunk, 3 bones in a chain, 3 weights
        private String makePsk(bool faces32, bool extraUVs, int wedges = 4)
        {
            String path = Path.Combine(dir, "model.psk");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                chunk(w, "ACTRHEAD", 0, 0);
                // Point i is (i*100, 1, 2); the LWO test expects point (100, 1, 2) back as (1,
                // 0.02, 0.01).
                chunk(w, "PNTS0000", 12, 3);
                for (int i = 0; i < 3; i++) { w.Write(i * 100f); w.Write(1f); w.Write(2f); }
                chunk(w, "VTXW0000", 16, wedges);
                // Wedge i uses point i % 3, U 0.25*i and V 0.5.
                for (int i = 0; i < wedges; i++) { w.Write(i % 3); w.Write(0.25f * i); w.Write(0.5f); w.Write(0); }
                chunk(w, faces32 ? "FACE3200" : "FACE0000", faces32 ? 18 : 12, 2);
                for (int f = 0; f < 2; f++)
                {
                    // Faces use the last four wedges: with 4 wedges they are 0, 1, 2 and 1, 2, 3;
                    // with 65540 they are 65536 to 65538 and 65537 to 65539, which only the 32-bit
                    // form can hold.
                    for (int c = 0; c < 3; c++) { if (faces32) w.Write(wedges - 4 + f + c); else w.Write((ushort)(wedges - 4 + f + c)); }
                    w.Write((byte)f); w.Write((byte)0); w.Write(0);
                }
                // Each material is a 64-byte name plus 24 zero bytes, so every numeric material
                // field reads 0.
                chunk(w, "MATT0000", 88, 2);
                text(w, "Skin", 64); w.Write(new byte[24]);
                text(w, "Cloth", 64); w.Write(new byte[24]);
                // An unrecognised chunk, which the full info view leaves out of its chunk list.
                chunk(w, "VERTEXCOLOR", 4, 4);
                w.Write(new byte[16]);
                bones(w, "REFSKELT");
                chunk(w, "RAWWEIGHTS", 12, 3);
                for (int i = 0; i < 3; i++) { w.Write(1f); w.Write(i); w.Write(i); }
                if (extraUVs)
                {
                    // A second UV set, giving one more TXUV map and UV Sets: 2 in the info form.
                    chunk(w, "EXTRAUVS0", 8, wedges);
                    for (int i = 0; i < wedges; i++) { w.Write(0.1f * i); w.Write(0.75f); }
                }
            }
            return path;
        }

        // Animations: 3 bones, "Walk" (2 frames) and "Run" (3 frames); key k has Time k
        private String makePsa()
        {
            String path = Path.Combine(dir, "anims.psa");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                chunk(w, "ANIMHEAD", 0, 0);
                bones(w, "BONENAMES");
                // Each record holds a 64-byte name and group, TotalBones 3, three zero ints,
                // KeyReduction 1, TrackTime equal to the name length (Walk 4, Run 3), AnimRate 30,
                // StartBone 0, then FirstRawFrame and NumRawFrames.
                chunk(w, "ANIMINFO", 168, 2);
                foreach (String name in new[] { "Walk", "Run" })
                {
                    text(w, name, 64); text(w, "Moves", 64);
                    w.Write(3); w.Write(0); w.Write(0); w.Write(0);
                    w.Write(1f); w.Write((float)name.Length); w.Write(30f); w.Write(0);
                    // Walk spans frames 0 and 1 and Run frames 2 to 4; at three bones per frame
                    // Walk owns keys 0 to 5 and Run keys 6 to 14.
                    w.Write(name == "Walk" ? 0 : 2); w.Write(name == "Walk" ? 2 : 3);
                }
                chunk(w, "ANIMKEYS", 32, 15);
                for (int k = 0; k < 15; k++) { w.Write((float)k); w.Write(0f); w.Write(0f); w.Write(0f); w.Write(0f); w.Write(0f); w.Write(1f); w.Write((float)k); }
            }
            return path;
        }

        /// <summary>
        /// Writes three 120-byte bones in the chain Root, Spine, Head: NumChildren is 1, 1, 0 and
        /// ParentIndex 0, 0, 1, so Root names itself as parent.
        /// </summary>
        private static void bones(BinaryWriter w, String id)
        {
            chunk(w, id, 120, 3);
            String[] names = { "Root", "Spine", "Head" };
            for (int i = 0; i < 3; i++)
            {
                text(w, names[i], 64);
                w.Write(0); w.Write(i < 2 ? 1 : 0); w.Write(Math.Max(0, i - 1));
                // The 11 floats 0, 1, 2, 1, 4 to 10 read back as orientation 0, 1, 2, 1, position
                // 4, 5, 6, length 7 and size 8, 9, 10.
                for (int f = 0; f < 11; f++) w.Write(f == 3 ? 1f : f);
            }
        }

        /// <summary>
        /// Writes the header every chunk starts with: a 20-byte zero-padded id, type flag 20100422,
        /// record size and record count; DataSize times DataCount bytes must follow.
        /// </summary>
        private static void chunk(BinaryWriter w, String id, int dataSize, int dataCount)
        {
            text(w, id, 20);
            w.Write(20100422); w.Write(dataSize); w.Write(dataCount);
        }

        /// <summary>
        /// Zero-pads the string to size bytes; a longer string makes CopyTo throw.
        /// </summary>
        private static void text(BinaryWriter w, String str, int size)
        {
            byte[] bytes = new byte[size];
            Encoding.ASCII.GetBytes(str).CopyTo(bytes, 0);
            w.Write(bytes);
        }

        /// <summary>
        /// Fails the test at once if loading does not succeed.
        /// </summary>
        private static ActorX load(String path)
        {
            ActorX actx = new ActorX();
            Assert.True(actx.load(path));
            return actx;
        }

        private static T control<T>(Form form) where T : Control
        {
            return form.Controls.OfType<T>().Single();
        }

        /// <summary>
        /// Walks depth first, each node before its children, so a chain reads parent to child.
        /// </summary>
        private static IEnumerable<TreeNode> all(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(all(n.Nodes)));
        }

        [Fact]
        public void StartShowsTitleWithVersion()
        {
            using (MainForm form = new MainForm())
                Assert.Equal("QUANEDEX ActorX Toolkit 1.0b2", form.Text);
        }

        [Fact]
        public void LoadRefusesFileThatIsNotActorX()
        {
            // The file has no header chunk and declares a million points it does not contain, so
            // load is expected to return false.
            String path = Path.Combine(dir, "other.psk");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
                chunk(w, "PNTS0000", 12, 1000000);

            Assert.False(new ActorX().load(path));
        }

        /// <summary>
        /// The third case needs FACE3200, since wedge indices from 65536 up do not fit a ushort,
        /// and its indices exceed 0xFF00.
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        [InlineData(true, false, 65540)]
        public void ConverterWritesLwoBesideModel(bool faces32, bool extraUVs, int wedges = 4)
        {
            ActorX actx = load(makePsk(faces32, extraUVs, wedges));
            new Lightwave().exportLWO(actx);

            byte[] lwo = File.ReadAllBytes(Path.Combine(dir, "model.lwo"));
            // u4 reads big-endian, as LWO stores numbers; f4 reinterprets those bits as a float.
            Func<int, uint> u4 = at => (uint)(lwo[at] << 24 | lwo[at + 1] << 16 | lwo[at + 2] << 8 | lwo[at + 3]);
            Func<int, float> f4 = at => BitConverter.ToSingle(BitConverter.GetBytes(u4(at)), 0);
            Assert.Equal("FORM", Encoding.ASCII.GetString(lwo, 0, 4));
            Assert.Equal((uint)lwo.Length - 8, u4(4));

            List<KeyValuePair<String, int>> chunks = new List<KeyValuePair<String, int>>();
            // Chunks start at 12, past FORM, its size and the form type; each step skips an 8-byte
            // header plus the chunk size, recording each data offset.
            for (int at = 12; at < lwo.Length; at += 8 + (int)u4(at + 4))
                chunks.Add(new KeyValuePair<String, int>(Encoding.ASCII.GetString(lwo, at, 4), at + 8));
            Func<String, int> data = id => chunks.First(c => c.Key == id).Value;

            // LWO holds one point per wedge, 12 bytes each; the second is scaled by 0.01 with y
            // and z swapped.
            Assert.Equal(12u * (uint)wedges, u4(data("PNTS") - 4));
            Assert.Equal(new[] { 1f, 0.02f, 0.01f }, new[] { f4(data("PNTS") + 12), f4(data("PNTS") + 16), f4(data("PNTS") + 20) });
            // A polygon is a 2-byte count plus three indices: 14 bytes with 4-byte indices, so
            // face 1's indices 65537 to 65539 sit at 20, 24 and 28; 8 bytes with 2-byte ones, so
            // its count 3 and wedges 1, 2, 3 span offsets 12 to 19.
            if (wedges > 0xFF00) // indices past 0xFF00 take four bytes, 0xFF and 24 bits
                Assert.Equal(new uint[] { 4 + 14 * 2, 0xFF010001, 0xFF010002, 0xFF010003 },
                             new[] { u4(data("POLS") - 4), u4(data("POLS") + 20), u4(data("POLS") + 24), u4(data("POLS") + 28) });
            else
                Assert.Equal(new uint[] { 4 + 8 * 2, 0x00030001, 0x00020003 }, new[] { u4(data("POLS") - 4), u4(data("POLS") + 12), u4(data("POLS") + 16) });
            // Tags end in a null and are padded to even length, so Skin takes 6 bytes and Cloth 6.
            Assert.Equal("Skin\0\0Cloth\0", Encoding.ASCII.GetString(lwo, data("TAGS"), 12));

            // A VMAP's first data bytes give its type: one TXUV per UV set and one WGHT per
            // weighted bone, plus one SURF per material.
            List<String> vmaps = chunks.Where(c => c.Key == "VMAP").Select(c => Encoding.ASCII.GetString(lwo, c.Value, 4)).ToList();
            Assert.Equal(extraUVs ? 2 : 1, vmaps.Count(v => v == "TXUV"));
            Assert.Equal(3, vmaps.Count(v => v == "WGHT"));
            Assert.Equal(2, chunks.Count(c => c.Key == "SURF"));
        }

        [Fact]
        public void SceneKeysKeepDecimalPointUnderCommaCulture()
        {
            ActorX actx = load(makePsk(false, false));
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German formatting uses a decimal comma; the finally restores the culture for later
            // tests on this thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try { new Lightwave().exportLWS(actx, actx); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }

            String[] keys = File.ReadAllLines(Path.Combine(dir, "model.lws")).Where(l => l.StartsWith("  Key ")).ToArray();
            Assert.Equal(18, keys.Length);
            Assert.Contains(keys, k => k.Contains("."));
            Assert.DoesNotContain(keys, k => k.Contains(","));
        }

        [Fact]
        public void FileInfoShowsCounts()
        {
            SimpleFileInfoForm model = new SimpleFileInfoForm();
            model.Show();
            model.ShowData(load(makePsk(true, true)));
            // The VERTEXCOLOR chunk adds no line.
            Assert.Equal(new[] { "File: model.psk", "Type: ActorX Model (PSK)", "Points: 3", "Wedges: 4", "Faces: 2", "Materials: 2", "Bones: 3", "Weights: 3", "UV Sets: 2" },
                         control<TextBox>(model).Lines);
            model.Close();

            SimpleFileInfoForm anims = new SimpleFileInfoForm();
            anims.Show();
            anims.ShowData(load(makePsa()));
            // Keys: 15 is five frames times three bones.
            Assert.Equal(new[] { "File: anims.psa", "Type: ActorX Animations (PSA)", "Bones: 3", "Animations: 2", "Keys: 15" },
                         control<TextBox>(anims).Lines);
            anims.Close();
        }

        [Fact]
        public void FullFileInfoShowsModelChunksAndRecords()
        {
            PSKFileInfoForm form = new PSKFileInfoForm();
            form.Show();
            form.ShowData(load(makePsk(false, true)));
            TreeNodeCollection chunks = control<TreeView>(form).Nodes;

            Assert.Equal(new[] { "ACTRHEAD", "PNTS0000", "VTXW0000", "FACE0000", "MATT0000", "REFSKELT", "RAWWEIGHTS", "EXTRAUVS0" },
                         chunks.Cast<TreeNode>().Select(n => n.Text.Split(' ')[0]));
            Assert.Equal("REFSKELT  TypeFlag: 20100422  DataSize: 120  DataCount: 3", chunks[5].Text);
            Assert.Equal("2: Head  Flags: 0  NumChildren: 0  ParentIndex: 1  Orientation: 0, 1, 2, 1  Position: 4, 5, 6  Length: 7  Size: 8, 9, 10",
                         chunks[5].Nodes[2].Text);
            // Face 1 is wedges 1, 2, 3 with material 1, the Cloth entry checked next.
            Assert.Equal("1: WedgeIndex: 1, 2, 3  MatIndex: 1  AuxMatIndex: 0  SmoothingGroups: 0", chunks[3].Nodes[1].Text);
            Assert.Equal("1: Cloth  TextureIndex: 0  PolyFlags: 0  AuxMaterial: 0  AuxFlags: 0  LodBias: 0  LodStyle: 0", chunks[4].Nodes[1].Text);
            form.Close();
        }

        [Fact]
        public void FullFileInfoShowsAnimationsAndTheirKeys()
        {
            PSAFileInfoForm form = new PSAFileInfoForm();
            form.Show();
            form.ShowData(load(makePsa()));
            TreeNodeCollection chunks = control<TreeView>(form).Nodes;

            Assert.Equal(new[] { "ANIMHEAD", "BONENAMES", "ANIMINFO", "ANIMKEYS" }, chunks.Cast<TreeNode>().Select(n => n.Text.Split(' ')[0]));
            Assert.Equal(3, chunks[1].Nodes.Count);
            Assert.Equal("1: Run  Group: Moves  TotalBones: 3  RootInclude: 0  KeyCompressionStyle: 0  KeyQuotum: 0  KeyReduction: 1  " +
                         "TrackTime: 3  AnimRate: 30  StartBone: 0  FirstRawFrame: 2  NumRawFrames: 3", chunks[2].Nodes[1].Text);
            // ANIMKEYS groups keys per animation: Run has 3 frames times 3 bones, 9 keys, numbered
            // from overall key 6.
            TreeNode run = chunks[3].Nodes[1];
            Assert.Equal("Run", run.Text);
            Assert.Equal(9, run.Nodes.Count);
            Assert.Equal("6: Position: 6, 0, 0  Orientation: 0, 0, 0, 1  Time: 6", run.Nodes[0].Text);
            form.Close();
        }

        [Fact]
        public void BoneTreeNestsEachBoneUnderItsParent()
        {
            // Both file kinds carry the same three bones; Root stays the single top node though
            // its parent index points at itself.
            foreach (String path in new[] { makePsk(false, false), makePsa() })
            {
                BoneTreeForm form = new BoneTreeForm();
                form.Show();
                form.ShowData(load(path));
                TreeView tree = control<TreeView>(form);

                Assert.Single(tree.Nodes);
                Assert.Equal("Root/Spine/Head", String.Join("/", all(tree.Nodes).Select(n => n.Text)));
                Assert.Equal(2, all(tree.Nodes).Last().Level);
                form.Close();
            }
        }

        [Fact]
        public void SplitAnimationsWritesOneFileAnAnimation()
        {
            // Writes anims_Walk.psa and anims_Run.psa beside the source file.
            load(makePsa()).SplitAnimations();

            ActorX walk = load(Path.Combine(dir, "anims_Walk.psa"));
            ActorX run = load(Path.Combine(dir, "anims_Run.psa"));

            // Each split keeps all bones and the type flag, one animation rebased to frame 0, and
            // only its own keys with their original Time values.
            Assert.Equal(3, run.bonesHeader.DataCount);
            Assert.Equal("Head", run.bonesData[2].Name);
            Assert.Equal(20100422, run.animInfoHeader.TypeFlag);
            Assert.Equal(new[] { 1, 1 }, new[] { walk.animInfoHeader.DataCount, run.animInfoHeader.DataCount });
            Assert.Equal(new[] { 0, 0 }, new[] { walk.animInfoData[0].FirstRawFrame, run.animInfoData[0].FirstRawFrame });
            Assert.Equal(3, run.animInfoData[0].NumRawFrames);
            Assert.Equal(Enumerable.Range(0, 6).Select(k => (float)k), walk.animKeysData.Select(k => k.Time));
            Assert.Equal(Enumerable.Range(6, 9).Select(k => (float)k), run.animKeysData.Select(k => k.Time));
        }
    }
}
