/*
 * Reads ActorX model and animation files into header fields and record arrays on an ActorX object,
 * and can write each animation of a loaded animation file to a file of its own. load reads one
 * 32-byte chunk header at a time. It picks a record reader by the chunk ID and keeps both the
 * header and its records. readRecords and the small read helpers decode fixed-size records with
 * BinaryReader, which reads little-endian. SplitAnimations only works after load, because it
 * writes the loaded bone, animation info and key data back out through the matching write helpers.
 */
using System;
using System.IO;
using System.Text;

namespace ActorX_Toolkit
{
    /// <summary>
    /// Chunk header as stored: a 20-byte ID, then three 32-bit ints, 32 bytes in all. DataSize is
    /// the byte length of one record and DataCount is the record count, so the chunk body is their
    /// product long.
    /// </summary>
    public struct VChunkHeader
    {
        public String ChunkID;
        public int TypeFlag;
        public int DataSize;
        public int DataCount;

        public override String ToString()
        {
            return ChunkID + "  TypeFlag: " + TypeFlag + "  DataSize: " + DataSize + "  DataCount: " + DataCount;
        }
    }

    /// <summary>
    /// Rotation quaternion, read and written as four 32-bit floats in X, Y, Z, W order.
    /// </summary>
    public struct FQuat
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        // Euler angles in radians: rotation about X, Y, Z
        public double[] ToEuler()
        {
            double[] angles = new double[3];
            // The clamp keeps Asin inside its domain when rounding pushes the product slightly
            // past ±1, which would otherwise give NaN.
            double sinY = Math.Max(-1.0, Math.Min(1.0, 2.0 * (W * Y - Z * X)));

            // Example: the identity (0, 0, 0, 1) gives three zeros, and (0, 0, 0.7071, 0.7071)
            // gives angles[2] = Atan2(1, 0) = π/2, a quarter turn about Z.
            angles[0] = Math.Atan2(2.0 * (W * X + Y * Z), 1.0 - 2.0 * (X * X + Y * Y));
            angles[1] = Math.Asin(sinY);
            angles[2] = Math.Atan2(2.0 * (W * Z + X * Y), 1.0 - 2.0 * (Y * Y + Z * Z));
            return angles;
        }

        public override String ToString()
        {
            return X + ", " + Y + ", " + Z + ", " + W;
        }
    }

    /// <summary>
    /// Bone rest pose, 44 bytes on disk: a 16-byte rotation, a 12-byte position, then length and
    /// three size floats.
    /// </summary>
    public struct VJointPos
    {
        public FQuat Orientation;
        public Vector3D Position;
        public float Length;
        public float XSize;
        public float YSize;
        public float ZSize;
    }

    /// <summary>
    /// One bone record, 120 bytes on disk: a 64-byte name, flags, child count, parent index and the
    /// 44-byte pose. BoneTreeForm uses ParentIndex to nest bones.
    /// </summary>
    public struct FNamedBoneBinary
    {
        public String Name;
        public uint Flags;
        public int NumChildren;
        public int ParentIndex;
        public VJointPos BonePos;

        public override String ToString()
        {
            return Name + "  Flags: " + Flags + "  NumChildren: " + NumChildren + "  ParentIndex: " + ParentIndex +
                   "  Orientation: " + BonePos.Orientation + "  Position: " + ActorX.vectorString(BonePos.Position) +
                   "  Length: " + BonePos.Length + "  Size: " + BonePos.XSize + ", " + BonePos.YSize + ", " + BonePos.ZSize;
        }
    }

    /// <summary>
    /// Mesh position, 12 bytes, which wedges refer to by index.
    /// </summary>
    public struct VPoint
    {
        public Vector3D Point;

        public override String ToString()
        {
            return ActorX.vectorString(Point);
        }
    }

    /// <summary>
    /// Wedge in its 16-bit form, used when the chunk holds at most 65536 wedges. The file stores
    /// PointIndex in four bytes, and load keeps only the low 16 bits.
    /// </summary>
    public struct VVertex
    {
        public ushort PointIndex;
        public float U;
        public float V;
        public byte MatIndex;
        public byte Reserved;

        public override String ToString()
        {
            return "PointIndex: " + PointIndex + "  U: " + U + "  V: " + V + "  MatIndex: " + MatIndex + "  Reserved: " + Reserved;
        }
    }

    /// <summary>
    /// The same wedge with a full 32-bit PointIndex, used when the chunk holds more than 65536
    /// wedges.
    /// </summary>
    public struct VVertex32
    {
        public int PointIndex;
        public float U;
        public float V;
        public byte MatIndex;
        public byte Reserved;

        public override String ToString()
        {
            return "PointIndex: " + PointIndex + "  U: " + U + "  V: " + V + "  MatIndex: " + MatIndex + "  Reserved: " + Reserved;
        }
    }

    /// <summary>
    /// Face from a FACE0000 chunk, 12 bytes read: three 16-bit wedge indices, two material bytes
    /// and a 32-bit smoothing mask.
    /// </summary>
    public struct VTriangle
    {
        public ushort[] WedgeIndex;
        public byte MatIndex;
        public byte AuxMatIndex;
        public uint SmoothingGroups;

        public override String ToString()
        {
            return "WedgeIndex: " + String.Join(", ", WedgeIndex) + "  MatIndex: " + MatIndex + "  AuxMatIndex: " + AuxMatIndex + "  SmoothingGroups: " + SmoothingGroups;
        }
    }

    /// <summary>
    /// Face from a FACE3200 chunk; it differs only in using 32-bit wedge indices, 18 bytes read.
    /// </summary>
    public struct VTriangle32
    {
        public int[] WedgeIndex;
        public byte MatIndex;
        public byte AuxMatIndex;
        public uint SmoothingGroups;

        public override String ToString()
        {
            return "WedgeIndex: " + String.Join(", ", WedgeIndex) + "  MatIndex: " + MatIndex + "  AuxMatIndex: " + AuxMatIndex + "  SmoothingGroups: " + SmoothingGroups;
        }
    }

    /// <summary>
    /// Material record as read: a 64-byte name and six 32-bit values, 88 bytes.
    /// </summary>
    public struct VMaterial
    {
        public String MaterialName;
        public int TextureIndex;
        public uint PolyFlags;
        public int AuxMaterial;
        public uint AuxFlags;
        public int LodBias;
        public int LodStyle;

        public override String ToString()
        {
            return MaterialName + "  TextureIndex: " + TextureIndex + "  PolyFlags: " + PolyFlags + "  AuxMaterial: " + AuxMaterial +
                   "  AuxFlags: " + AuxFlags + "  LodBias: " + LodBias + "  LodStyle: " + LodStyle;
        }
    }

    /// <summary>
    /// Skin weight tying one point to one bone, 12 bytes.
    /// </summary>
    public struct VRawBoneInfluence
    {
        public float Weight;
        public int PointIndex;
        public int BoneIndex;

        public override String ToString()
        {
            return "Weight: " + Weight + "  PointIndex: " + PointIndex + "  BoneIndex: " + BoneIndex;
        }
    }

    /// <summary>
    /// Animation record, 168 bytes on disk. Its keys lie in the shared ANIMKEYS chunk, TotalBones
    /// keys per frame, starting at key FirstRawFrame * TotalBones.
    /// </summary>
    public struct AnimInfoBinary
    {
        public String Name;
        public String Group;
        public int TotalBones;
        public int RootInclude;
        public int KeyCompressionStyle;
        public int KeyQuotum;
        public float KeyReduction;
        public float TrackTime;
        public float AnimRate;
        public int StartBone;
        public int FirstRawFrame;
        public int NumRawFrames;

        public override String ToString()
        {
            return Name + "  Group: " + Group + "  TotalBones: " + TotalBones + "  RootInclude: " + RootInclude +
                   "  KeyCompressionStyle: " + KeyCompressionStyle + "  KeyQuotum: " + KeyQuotum + "  KeyReduction: " + KeyReduction +
                   "  TrackTime: " + TrackTime + "  AnimRate: " + AnimRate + "  StartBone: " + StartBone +
                   "  FirstRawFrame: " + FirstRawFrame + "  NumRawFrames: " + NumRawFrames;
        }
    }

    /// <summary>
    /// One bone's key for one frame, 32 bytes: position, rotation and time.
    /// </summary>
    public struct VQuatAnimKey
    {
        public Vector3D Position;
        public FQuat Orientation;
        public float Time;

        public override String ToString()
        {
            return "Position: " + ActorX.vectorString(Position) + "  Orientation: " + Orientation + "  Time: " + Time;
        }
    }

    /// <summary>
    /// Facts about the loaded file that the forms read. uvSetsCount starts at 1 for the UV pair
    /// every wedge carries and goes up by one for each EXTRAUVS chunk.
    /// </summary>
    public class ActorXFileInfo
    {
        public String Name;
        public String Directory;
        public String NameWithoutExtension;
        public String Type;
        public bool areFaces32bit;
        public bool areWedges32bit;
        public int uvSetsCount = 1;
    }

    public class ActorX
    {
        public ActorXFileInfo info;

        /// <summary>
        /// Header of the first chunk, which set the file type. load reads a null ChunkID here as
        /// "no chunk seen yet".
        /// </summary>
        public VChunkHeader fileHeader;
        /// <summary>
        /// One header per chunk kind. Each keeps its default, with a null ChunkID, when the file
        /// has no such chunk, and the forms test for that.
        /// </summary>
        public VChunkHeader pointsHeader, wedgesHeader, facesHeader, faces32Header, materialHeader;
        public VChunkHeader bonesHeader, influencesHeader, extraUVsHeader, animInfoHeader, animKeysHeader;

        /// <summary>
        /// Record arrays stay null until their chunk is read. Of each 16/32-bit pair, only the one
        /// the info flags name gets filled.
        /// </summary>
        public VPoint[] pointsData;
        public VVertex[] wedgesData;
        public VVertex32[] wedges32Data;
        public VTriangle[] facesData;
        public VTriangle32[] faces32Data;
        public VMaterial[] materialsData;
        public FNamedBoneBinary[] bonesData;
        public VRawBoneInfluence[] influencesData;
        public Vector3D[] extraUVsData;
        public AnimInfoBinary[] animInfoData;
        public VQuatAnimKey[] animKeysData;

        /// <summary>
        /// Returns false when the first chunk is neither an animation header nor a model header,
        /// and also when the file is shorter than one chunk header. Errors from opening or reading
        /// the file are not caught and pass out as exceptions.
        /// </summary>
        public bool load(String fileName)
        {
            String path = Path.GetFullPath(fileName);

            info = new ActorXFileInfo();
            info.Name = Path.GetFileName(path);
            info.Directory = Path.GetDirectoryName(path);
            info.NameWithoutExtension = Path.GetFileNameWithoutExtension(path);

            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                Stream stream = reader.BaseStream;

                // Loops while a full 32-byte header still fits; any shorter remainder at the end
                // is ignored.
                while (stream.Position + 32 <= stream.Length)
                {
                    VChunkHeader header = new VChunkHeader();
                    header.ChunkID = readString(reader, 20);
                    header.TypeFlag = reader.ReadInt32();
                    header.DataSize = reader.ReadInt32();
                    header.DataCount = reader.ReadInt32();
                    // The end of this chunk's body is worked out before any record is read, so the
                    // stream can jump there afterwards however many bytes the reader took. The
                    // long cast keeps the product from overflowing int.
                    long dataEnd = stream.Position + (long)header.DataSize * header.DataCount;

                    // Only the first chunk decides the type; for a model header, a .PSKX extension
                    // in any letter case picks the viewer variant.
                    if (fileHeader.ChunkID == null)
                    {
                        if (header.ChunkID == "ANIMHEAD")
                            info.Type = "ActorX Animations (PSA)";
                        else if (header.ChunkID == "ACTRHEAD")
                            info.Type = Path.GetExtension(path).ToUpperInvariant() == ".PSKX" ? "UE Viewer Model (PSKX)" : "ActorX Model (PSK)";
                        else
                            return false;

                        fileHeader = header;
                    }

                    // Every chunk is matched by ID, the first one included. IDs with no case here,
                    // such as the file header's, read nothing and are passed over by the jump to
                    // dataEnd.
                    switch (header.ChunkID)
                    {
                        case "PNTS0000":
                            pointsHeader = header;
                            pointsData = readRecords(reader, header, r => new VPoint { Point = readVector(r) });
                            break;
                        case "VTXW0000":
                            wedgesHeader = header;
                            // 65536 wedges still fit indices 0 to 65535, so that count keeps the
                            // 16-bit form; 65537 wedges switch to 32-bit.
                            info.areWedges32bit = header.DataCount > 65536;

                            // Both forms read the same 14 bytes per record; they differ only in
                            // the type that holds PointIndex.
                            if (info.areWedges32bit)
                                wedges32Data = readRecords(reader, header, r => new VVertex32 { PointIndex = r.ReadInt32(), U = r.ReadSingle(), V = r.ReadSingle(), MatIndex = r.ReadByte(), Reserved = r.ReadByte() });
                            else
                                wedgesData = readRecords(reader, header, r => new VVertex { PointIndex = (ushort)r.ReadInt32(), U = r.ReadSingle(), V = r.ReadSingle(), MatIndex = r.ReadByte(), Reserved = r.ReadByte() });
                            break;
                        case "FACE0000":
                            facesHeader = header;
                            facesData = readRecords(reader, header, r => new VTriangle { WedgeIndex = new ushort[] { r.ReadUInt16(), r.ReadUInt16(), r.ReadUInt16() }, MatIndex = r.ReadByte(), AuxMatIndex = r.ReadByte(), SmoothingGroups = r.ReadUInt32() });
                            break;
                        case "FACE3200":
                            faces32Header = header;
                            // The flag tells the forms to use faces32Data rather than facesData.
                            info.areFaces32bit = true;
                            faces32Data = readRecords(reader, header, r => new VTriangle32 { WedgeIndex = new int[] { r.ReadInt32(), r.ReadInt32(), r.ReadInt32() }, MatIndex = r.ReadByte(), AuxMatIndex = r.ReadByte(), SmoothingGroups = r.ReadUInt32() });
                            break;
                        case "MATT0000":
                            materialHeader = header;
                            materialsData = readRecords(reader, header, r => new VMaterial { MaterialName = readString(r, 64), TextureIndex = r.ReadInt32(), PolyFlags = r.ReadUInt32(), AuxMaterial = r.ReadInt32(), AuxFlags = r.ReadUInt32(), LodBias = r.ReadInt32(), LodStyle = r.ReadInt32() });
                            break;
                        // Both IDs hold the same 120-byte bone records and share one header field
                        // and one array.
                        case "REFSKELT":
                        case "BONENAMES":
                            bonesHeader = header;
                            bonesData = readRecords(reader, header, readBone);
                            break;
                        case "RAWWEIGHTS":
                            influencesHeader = header;
                            influencesData = readRecords(reader, header, r => new VRawBoneInfluence { Weight = r.ReadSingle(), PointIndex = r.ReadInt32(), BoneIndex = r.ReadInt32() });
                            break;
                        case "ANIMINFO":
                            animInfoHeader = header;
                            animInfoData = readRecords(reader, header, r => new AnimInfoBinary { Name = readString(r, 64), Group = readString(r, 64), TotalBones = r.ReadInt32(), RootInclude = r.ReadInt32(), KeyCompressionStyle = r.ReadInt32(), KeyQuotum = r.ReadInt32(), KeyReduction = r.ReadSingle(), TrackTime = r.ReadSingle(), AnimRate = r.ReadSingle(), StartBone = r.ReadInt32(), FirstRawFrame = r.ReadInt32(), NumRawFrames = r.ReadInt32() });
                            break;
                        case "ANIMKEYS":
                            animKeysHeader = header;
                            animKeysData = readRecords(reader, header, r => new VQuatAnimKey { Position = readVector(r), Orientation = readQuat(r), Time = r.ReadSingle() });
                            break;
                        default:
                            // Extra UV sets: the first one is kept, the others are counted
                            if (header.ChunkID.StartsWith("EXTRAUVS"))
                            {
                                // The post-increment compares the old count. The first EXTRAUVS
                                // chunk sees 1 and is read, leaving 2; later ones see 2 or more
                                // and are only counted. Only U and V, 8 bytes, go into X and Y.
                                if (info.uvSetsCount++ == 1)
                                {
                                    extraUVsHeader = header;
                                    extraUVsData = readRecords(reader, header, r => new Vector3D { X = r.ReadSingle(), Y = r.ReadSingle() });
                                }
                            }
                            break;
                    }

                    // Seeks to the next chunk header, which also skips unknown chunks and any
                    // record bytes the readers left unread.
                    stream.Position = dataEnd;
                }
            }

            // True once a recognised first chunk has been stored.
            return fileHeader.ChunkID != null;
        }

        public void SplitAnimations()
        {
            for (int a = 0; a < animInfoHeader.DataCount; a++)
            {
                AnimInfoBinary anim = animInfoData[a];
                // Keys are stored frame by frame, TotalBones keys each. With FirstRawFrame 10,
                // TotalBones 20 and NumRawFrames 5, this copies keys 200 to 299, 100 in all.
                int firstKey = anim.FirstRawFrame * anim.TotalBones;
                int keysCnt = anim.NumRawFrames * anim.TotalBones;

                // anim is a copy of the struct, so animInfoData keeps its offset. The new file's
                // keys start at its frame 0.
                anim.FirstRawFrame = 0;

                String destPath = Path.Combine(info.Directory, info.NameWithoutExtension + "_" + anim.Name + ".psa");

                using (BinaryWriter writer = new BinaryWriter(File.Create(destPath)))
                {
                    // The file header chunk carries no records, so its size and count are written
                    // as zero.
                    writeHeader(writer, fileHeader, 0, 0);

                    // 120 is the size of the bone record written below: 64 + 4 + 4 + 4 + 16 + 12 +
                    // 4 + 12 bytes. The sizes and counts passed here replace the loaded ones.
                    writeHeader(writer, bonesHeader, 120, bonesHeader.DataCount);
                    foreach (FNamedBoneBinary bone in bonesData)
                    {
                        writeString(writer, bone.Name, 64);
                        writer.Write(bone.Flags);
                        writer.Write(bone.NumChildren);
                        writer.Write(bone.ParentIndex);
                        writeQuat(writer, bone.BonePos.Orientation);
                        writeVector(writer, bone.BonePos.Position);
                        writer.Write(bone.BonePos.Length);
                        writer.Write(bone.BonePos.XSize);
                        writer.Write(bone.BonePos.YSize);
                        writer.Write(bone.BonePos.ZSize);
                    }

                    // 168 bytes: two 64-byte names, four ints, three floats and three ints. The
                    // count is 1 because each file holds a single animation.
                    writeHeader(writer, animInfoHeader, 168, 1);
                    writeString(writer, anim.Name, 64);
                    writeString(writer, anim.Group, 64);
                    writer.Write(anim.TotalBones);
                    writer.Write(anim.RootInclude);
                    writer.Write(anim.KeyCompressionStyle);
                    writer.Write(anim.KeyQuotum);
                    writer.Write(anim.KeyReduction);
                    writer.Write(anim.TrackTime);
                    writer.Write(anim.AnimRate);
                    writer.Write(anim.StartBone);
                    writer.Write(anim.FirstRawFrame);
                    writer.Write(anim.NumRawFrames);

                    // 32 bytes per key: 12 for position, 16 for rotation and 4 for time.
                    writeHeader(writer, animKeysHeader, 32, keysCnt);
                    for (int k = firstKey; k < firstKey + keysCnt; k++)
                    {
                        writeVector(writer, animKeysData[k].Position);
                        writeQuat(writer, animKeysData[k].Orientation);
                        writer.Write(animKeysData[k].Time);
                    }
                }
            }
        }

        /// <summary>
        /// The float casts print each component at the single precision that was read from the
        /// file.
        /// </summary>
        internal static String vectorString(Vector3D v)
        {
            return (float)v.X + ", " + (float)v.Y + ", " + (float)v.Z;
        }

        // Reads DataCount records; each starts DataSize bytes after the one before it
        private T[] readRecords<T>(BinaryReader reader, VChunkHeader header, Func<BinaryReader, T> readRecord)
        {
            // A DataCount of 0 gives an empty array and reads nothing.
            T[] records = new T[header.DataCount];
            long start = reader.BaseStream.Position;

            for (int i = 0; i < header.DataCount; i++)
            {
                // Seeking from the start, rather than reading on, skips any bytes a record has
                // beyond what readRecord takes. With DataSize 16 and a 14-byte reader, record 1
                // still starts 16 bytes in.
                reader.BaseStream.Position = start + (long)i * header.DataSize;
                records[i] = readRecord(reader);
            }

            return records;
        }

        /// <summary>
        /// Reads the 120-byte bone record in file order. The nested BonePos fields can be set in
        /// place because bone is a local variable, not a copy.
        /// </summary>
        private FNamedBoneBinary readBone(BinaryReader reader)
        {
            FNamedBoneBinary bone = new FNamedBoneBinary();
            bone.Name = readString(reader, 64);
            bone.Flags = reader.ReadUInt32();
            bone.NumChildren = reader.ReadInt32();
            bone.ParentIndex = reader.ReadInt32();
            bone.BonePos.Orientation = readQuat(reader);
            bone.BonePos.Position = readVector(reader);
            bone.BonePos.Length = reader.ReadSingle();
            bone.BonePos.XSize = reader.ReadSingle();
            bone.BonePos.YSize = reader.ReadSingle();
            bone.BonePos.ZSize = reader.ReadSingle();
            return bone;
        }

        /// <summary>
        /// Reads a fixed-width field and cuts it at the first NUL, so "Root" followed by NULs gives
        /// "Root". A field with no NUL comes back whole, and bytes outside ASCII decode as '?'.
        /// </summary>
        private static String readString(BinaryReader reader, int size)
        {
            String str = Encoding.ASCII.GetString(reader.ReadBytes(size));
            int end = str.IndexOf('\0');
            return end < 0 ? str : str.Substring(0, end);
        }

        /// <summary>
        /// Three floats in X, Y, Z order, 12 bytes.
        /// </summary>
        private static Vector3D readVector(BinaryReader reader)
        {
            return new Vector3D { X = reader.ReadSingle(), Y = reader.ReadSingle(), Z = reader.ReadSingle() };
        }

        /// <summary>
        /// Four floats in X, Y, Z, W order, 16 bytes, the same order writeQuat uses.
        /// </summary>
        private static FQuat readQuat(BinaryReader reader)
        {
            return new FQuat { X = reader.ReadSingle(), Y = reader.ReadSingle(), Z = reader.ReadSingle(), W = reader.ReadSingle() };
        }

        /// <summary>
        /// Writes a 32-byte header that keeps the loaded ID and TypeFlag but takes the caller's
        /// size and count, since a written chunk can hold a different number of records than was
        /// read.
        /// </summary>
        private static void writeHeader(BinaryWriter writer, VChunkHeader header, int dataSize, int dataCount)
        {
            writeString(writer, header.ChunkID, 20);
            writer.Write(header.TypeFlag);
            writer.Write(dataSize);
            writer.Write(dataCount);
        }

        /// <summary>
        /// Always writes exactly size bytes. The text is copied into a zero-filled buffer, so
        /// shorter text is NUL-padded and longer text is cut off at size. A string of exactly size
        /// characters gets no NUL, and readString accepts that.
        /// </summary>
        private static void writeString(BinaryWriter writer, String str, int size)
        {
            byte[] bytes = new byte[size];
            Encoding.ASCII.GetBytes(str, 0, Math.Min(str.Length, size), bytes, 0);
            writer.Write(bytes);
        }

        /// <summary>
        /// Writes each component as a 4-byte float to match readVector.
        /// </summary>
        private static void writeVector(BinaryWriter writer, Vector3D v)
        {
            writer.Write((float)v.X);
            writer.Write((float)v.Y);
            writer.Write((float)v.Z);
        }

        private static void writeQuat(BinaryWriter writer, FQuat q)
        {
            writer.Write(q.X);
            writer.Write(q.Y);
            writer.Write(q.Z);
            writer.Write(q.W);
        }
    }
}
