using System;
using System.Text;
using System.Linq;

using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;

using MELLAZO.LorvaTo.Import.GeometryClasses;

namespace MELLAZO.LorvaTo.Domain.Data
{
    /// <summary>
    /// Overlay class with 3D data attached. After deserialization the 3D data can be retrieved with Get*
    /// </summary>
    [global::System.Serializable]
    public class OverlayPrototype : IOverlayPrototype
        // Interface constructed for serialization
        , IPrototype
        , IPrototypeTransformation
        // Interface constructed for quick checks
    {
        /// <summary>
        /// Prefix text for descriptions of prototypes defined during import.
        /// </summary>
        public static string TempDescription = "* Defined temporary during Import: ";

        /// <summary>
        /// Shared identity matrix returned whenever a transform blob is null; callers receive this
        /// same array, so writing into it changes every later identity result.
        /// </summary>
        static private readonly double[][] s_identity = new double[][] {
            new double[] { 1,0,0,0 }
            , new double[] { 0,1,0,0 }
            , new double[] { 0,0,1,0 }
            , new double[] { 0,0,0,1 }
        };

        #region MEMBERS & INITIALIZERS

        protected OverlayPrototype()
        {
        }

        public OverlayPrototype(string pkId)
            : this()
        {
            this.pkId = pkId;
        }

        #endregion

        #region IPrototype

        /// <summary>
        /// For IPrototype 
        /// </summary>
        public virtual string Id
        {
            get
            {
                return pkId;
            }
        }

        /// <summary>
        /// Serialized as 128 byte blob: var binary(128)
        /// </summary>
        public virtual string pkId { get; set; }

        #endregion

        /// <summary>
        /// Reference pkId
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Mapped as: <!--<description type="StringClob" not-null="false"/>-->
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// Mapped as: varbinary(8000)
        /// </summary>
        public virtual byte[] Data { get; protected set; }

        /// <summary>
        /// default value: mapped as: not-null="false" int
        /// </summary>
        public virtual OverlayPrototypeType DataType { get; protected set; }

        /// <summary>
        /// Length of the serialized binary stream
        /// </summary>
        public virtual int DataSize { get; protected set; }

        /// <summary>
        /// Mapped as: varchar(32),  a string of the DataToolsMD5.ComputeHash(byte[] data) method
        /// </summary>
        public virtual string DataHash { get; protected set; }

        /// <summary>
        /// Actual triangle count in geometry
        /// </summary>
        public virtual int TriangleCount { get; protected set; }

        /// <summary>
        /// Actual count of textures used in geometry
        /// </summary>
        public virtual int TextureCount { get; protected set; }

        /// <summary>
        /// Actual count of materials used in geometry
        /// </summary>
        public virtual int MaterialCount { get; protected set; }

        /// <summary>
        /// PNG preview image min 128x128, max. 256x256
        /// Shall include a sidebar/signature (fixed) on the upper left corner to signal that it's a synthetic image animation!
        /// </summary>
        public virtual byte[] PreviewImage { get; set; }

        #region Geometry API

        /// <summary>
        /// Default dimension from database
        /// </summary>
        public virtual double DimensionX { get; protected set; }

        /// <summary>
        /// Default dimension from database
        /// </summary>
        public virtual double DimensionY { get; protected set; }

        /// <summary>
        /// Default dimension from database
        /// </summary>
        public virtual double DimensionZ { get; protected set; }


        /// <summary>
        /// Default dimension from database
        /// </summary>
        public virtual double LowerFrontLeftX { get; protected set; }

        /// <summary>
        /// Default dimension from database
        /// </summary>
        public virtual double LowerFrontLeftY { get; protected set; }

        /// <summary>
        /// Default dimension from database
        /// </summary>
        public virtual double LowerFrontLeftZ { get; protected set; }

        /// <summary>
        /// Serialized as 256 byte blob: var binary(256)
        /// </summary>
        protected virtual byte[] bytesDefaultTransform { get; set; }

        /// <summary>
        /// Serialized as 128 byte blob: var binary(128). Only used for AbstractGeomGroup.PrepareAndSerialize(...)
        /// </summary>
        protected virtual byte[] bytesIdentityTransform { get; set; }
        /// <summary>
        /// Serialized as 24 byte blob: var binary(24)
        /// </summary>
        protected virtual byte[] bytesOffsetTransform { get; set; }

        /// <summary>
        /// For IPrototype 
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes from Id alone, matching Equals; a null pkId throws here.
            return this.Id.GetHashCode();
        }

        /// <summary>
        /// Any IPrototype with the same Id is equal, including an ITempPrototype, so temporary and
        /// persisted prototypes can match in sets and dictionaries.
        /// </summary>
        public override bool Equals(object obj)
        {
            IPrototype p = obj as IPrototype;
            if (p == null)
            {
                // Non-prototype objects fall back to reference equality.
                return base.Equals(obj);
            }
            return p.Id == this.Id;
        }
        #endregion

        #region Transformation

        /// <summary>
        /// Helper
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <returns></returns>
        private static double TransformHelper(byte[] bytes, int i, int j)
        {
            // A missing blob reads as identity, so an unset transform answers 1 on the diagonal
            // and 0 elsewhere.
            if (bytes == null)
            { return s_identity[i][j]; }

            // Row-major layout of 8-byte doubles: row i starts at 32*i, so entry (2,1) is at byte
            // 72 and the full matrix needs 128 bytes.
            int index = 32 * i + j * 8;
            if (i < 0 || i > 3)
                throw new IndexOutOfRangeException("i");
            if (j < 0 || j > 3)
                throw new IndexOutOfRangeException("j");

            // The byte order is the machine's own, as written by BitConverter.GetBytes in the
            // encoder.
            double ret = BitConverter.ToDouble(bytes, index);

            return ret;
        }

        /// <summary>
        /// Helper
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private static double[][] TransformHelper(byte[] bytes)
        {
            if (bytes == null)
            { return s_identity; }

            // A fresh array is built for a stored blob, unlike the shared identity returned for
            // null.
            double[][] ret = new double[4][];
            for (int i = 0; i < 4; i++)
            {
                ret[i] = new double[4];
                for (int j = 0; j < 4; j++)
                {
                    ret[i][j] = TransformHelper(bytes, i, j);
                }
            }
            return ret;
        }

        /// <summary>
        /// Helper
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        static protected byte[] TransformHelper(double[][] m)
        {
            // A null matrix encodes to a null blob, which later reads back as identity.
            if (m != null)
            {
                byte[] tra = new byte[128];

                // Only exact 4x4 input is accepted; any other shape throws instead of being
                // padded.
                if (m.Length != 4)
                    throw new IndexOutOfRangeException("i");
                int index = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (m[i].Length != 4)
                        throw new IndexOutOfRangeException("i");
                    for (int j = 0; j < 4; j++)
                    {
                        byte[] bytes = BitConverter.GetBytes(m[i][j]);
                        Array.Copy(bytes, 0, tra, index, 8);
                        index += 8;
                    }
                }
                return tra;
            }
            return null;
        }


        /// <summary>
        /// Helper for prototypes deliever onej Identy Transformation: 
        /// Get/Set: Defines the identity transformation after unserialization
        /// DefaultTransformation and OffsetTransformation, applied afterwards.
        /// This property is important.
        /// </summary>
        /// <returns>Default prototypes return null</returns>
        public virtual double[][] GetIdentityTransformation()
        { return TransformHelper(this.bytesIdentityTransform); }

        /// <summary>
        /// Helper for prototypes deliever onej Identy Transformation: 
        /// double i, j of the membering transformation matrix
        /// This property is important.
        /// </summary>
        /// <param name="i">here: 0..3</param>
        /// <param name="j">here: 0..3</param>
        /// <returns>Default prototypes return null</returns>
        public virtual double IdentityTransformation(int i, int j)
        { return TransformHelper(this.bytesIdentityTransform, i, j); }

        /// <summary>
        /// Null clears the stored identity transform.
        /// </summary>
        protected virtual void SetIdentityTransform(double[][] m)
        { bytesIdentityTransform = TransformHelper(m); }

        /// <summary>
        /// DefaultTransformation, Transformation of importer
        /// Get/Set: Defines the default transformation after unserialization.
        /// This property is informative and not used by this class.
        /// </summary>
        /// <returns>Default prototypes return null</returns>
        public virtual double[][] GetDefaultTransformation()
        { return TransformHelper(this.bytesDefaultTransform); }

        /// <summary>
        /// Needed because GetDefaultTransformation returns identity rather than null when nothing
        /// is stored.
        /// </summary>
        public virtual bool HasDefaultTransformation()
        { return (bytesDefaultTransform != null); }

        /// <summary>
        /// double i, j of the membering transformation matrix
        /// </summary>
        /// <param name="i">here: 0..3</param>
        /// <param name="j">here: 0..3</param>
        /// <returns>Default prototypes return null</returns>
        public virtual double DefaultTransformation(int i, int j)
        { return TransformHelper(this.bytesDefaultTransform, i, j); }

        protected virtual void SetDefaultTransformation(double[][] m)
        { bytesDefaultTransform = TransformHelper(m); }

        /// <summary>
        /// The transformation used, just to see how the object was moved around
        /// </summary>
        public virtual IVector3double OffsetTransformation()
        {
            // The 24-byte offset blob holds three doubles; reading it as row 0, columns 0..2 hits
            // bytes 0, 8 and 16.
            if (this.bytesOffsetTransform != null)
            {
                Vector3double retTra = new Vector3double(
                    TransformHelper(this.bytesOffsetTransform, 0, 0),
                    TransformHelper(this.bytesOffsetTransform, 0, 1),
                    TransformHelper(this.bytesOffsetTransform, 0, 2));
                return retTra;
            }
            return null;
        }
        protected virtual void SetOffsetTransform(double x, double y, double z)
        {
            // Layout is x, y, z as consecutive 8-byte doubles.
            byte[] tra = new byte[24];

            int index = 0;
            byte[] bytes = BitConverter.GetBytes(x);
            Array.Copy(bytes, 0, tra, index, 8);
            index += 8;

            bytes = BitConverter.GetBytes(y);
            Array.Copy(bytes, 0, tra, index, 8);
            index += 8;

            bytes = BitConverter.GetBytes(z);
            Array.Copy(bytes, 0, tra, index, 8);
            bytesOffsetTransform = tra;
        }

        #endregion

        /// <summary>
        /// Name may be null, in which case ToString returns null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public virtual string GetDescriptionString()
        {
            StringBuilder buff = new StringBuilder();
            buff.Append("pkId: ").Append(pkId).Append(Environment.NewLine);
            buff.AppendLine();
            buff.Append("Name: ").Append(this.Name).Append(Environment.NewLine);
            buff.Append("Description: ").Append(this.Description).Append(Environment.NewLine);
            buff.Append("Data: ").Append(Data != null
                ? "byte[" + Data.Length + "]"
                : "null").Append(Environment.NewLine);
            buff.Append("DataType: ").Append(DataType).Append(Environment.NewLine);
            // Integer division: 1500 bytes shows as 1 KB, anything under 1024 as 0 KB.
            buff.Append("DataSize: ").Append(DataSize).Append(" (" + DataSize / 1024 + " KB)").Append(Environment.NewLine);
            buff.Append("DataHash: ").Append(DataHash).Append(Environment.NewLine);

            buff.Append("TriangleCount: ").Append(TriangleCount).Append(Environment.NewLine);
            buff.Append("TextureCount: ").Append(TextureCount).Append(Environment.NewLine);
            buff.Append("MaterialCount: ").Append(MaterialCount).Append(Environment.NewLine);

            // Invariant culture keeps a point as decimal separator whatever the user's locale.
            buff.Append("Dimensions (X,Y,Z): ").Append(
                this.DimensionX.ToString("F", System.Globalization.CultureInfo.InvariantCulture) + ", "
                + this.DimensionY.ToString("F", System.Globalization.CultureInfo.InvariantCulture) + ", "
                + this.DimensionZ.ToString("F", System.Globalization.CultureInfo.InvariantCulture)).Append(Environment.NewLine);
            
            buff.Append("LowerFrontLeft (X,Y,Z): ").Append(
                this.LowerFrontLeftX.ToString("F", System.Globalization.CultureInfo.InvariantCulture) + ", "
                + this.LowerFrontLeftY.ToString("F", System.Globalization.CultureInfo.InvariantCulture) + ", "
                + this.LowerFrontLeftZ.ToString("F", System.Globalization.CultureInfo.InvariantCulture)).Append(Environment.NewLine);

            buff.Append("PreviewImage: ").Append(PreviewImage != null
                ? "yes"
                : "null").Append(Environment.NewLine);

            StringBuilder m = new StringBuilder();
            // The stored blob is checked rather than the getter, since the getter would print
            // identity for a missing transform.
            if (this.bytesDefaultTransform != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        m.Append(this.DefaultTransformation(i, j)).Append(" ");
                    }
                }
            }
            else
            {
                m.Append("null");
            }
            buff.Append(Environment.NewLine);
            buff.Append("DefaultTransformation: ").Append(m.ToString()).Append(Environment.NewLine);

            m = new StringBuilder();
            if (this.bytesIdentityTransform != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        m.Append(this.IdentityTransformation(i, j)).Append(" ");
                    }
                }
            }
            else
            {
                m.Append("null");
            }
            buff.Append("IdentityTransformation: ").Append(m.ToString()).Append(Environment.NewLine);

            IVector3double off = this.OffsetTransformation();
            buff.Append("OffsetTransformation: ").Append(off != null
                ? off.ToString() : "null").Append(Environment.NewLine);

            return buff.ToString();
        }

        /// <summary>
        /// Serializes the geometry group and records its statistics; the hash and size always
        /// describe the exact bytes stored in Data.
        /// </summary>
        public virtual void PrepareAndSerialize(IAbstractGeomGroup obj, double[][] defaultTransform, ISurfacePreparatory preparatory, bool bDoTriangleOptimize)
        {
            byte[] ser;
            int trianglecount, countTextures, countMaterials;
            IVertex min, max;
            AbstractGeomGroup.PrepareAndSerialize(obj, preparatory, out ser, 
                out trianglecount, out countTextures, out countMaterials,
                out min, out max, bDoTriangleOptimize);

            // Dimensions and transforms come from the bounding vertices returned by serialization,
            // so this runs after it.
            SetDimenstionsAndTransformations(obj, defaultTransform, min, max);

            this.Data = ser;
            this.DataType = OverlayPrototypeType.SerializedGeomGroup;
            this.DataSize = ser.Length;
            this.DataHash = Tools.MD5Hash.ComputeHash(ser);
            this.TriangleCount = trianglecount;
            this.TextureCount = countTextures;
            this.MaterialCount = countMaterials;
        }

        public virtual IAbstractGeomGroup GetDeserialized(out IDisposable disposeDeserialized, string strTempTexturePath)
        {
            // The texture directory must exist before deserialization writes textures into it.
            if (!System.IO.Directory.Exists(strTempTexturePath))
            {
                System.IO.Directory.CreateDirectory(strTempTexturePath);
            }


            // Only SerializedGeomGroup can be restored; any other type throws, breaking into an
            // attached debugger first.
            switch (DataType)
            {
                case OverlayPrototypeType.SerializedGeomGroup:

                    return AbstractGeomGroup.GetDeserialized(this.Data, out disposeDeserialized, this.pkId, strTempTexturePath);
                default:
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                    throw new NotImplementedException("Can not deserialize form unknown type: " + this.DataType);
            }
        }

        /// <summary>
        /// If a TransformedGeometry was used, all geometrie vertices are normalized already
        /// In this case we need to re-adjust the dimensions and transformations
        /// </summary>
        /// <param name="obj"></param>
        private void SetDimenstionsAndTransformations(IAbstractGeomGroup obj, double[][] defaultTransform, IVertex min, IVertex max)
        {
            // Differences are taken in decimal from the vertex coordinates before converting to
            // double.
            decimal dimenstionX = max.X - min.X;
            decimal dimenstionY = max.Y - min.Y;
            decimal dimenstionZ = max.Z - min.Z;
            this.DimensionX = (double)dimenstionX;
            this.DimensionY = (double)dimenstionY;
            this.DimensionZ = (double)dimenstionZ;
            this.LowerFrontLeftX = (double)min.X;
            this.LowerFrontLeftY = (double)min.Y;
            this.LowerFrontLeftZ = (double)min.Z;

            // Center of the box: min 2 and max 6 on X gives width 4 and center 4.
            IVector3double center = new Vector3double(
            min.X + dimenstionX / 2,
            min.Y + dimenstionY / 2,
            min.Z + dimenstionZ / 2);

            // the transformation used, just to see how the object was moved around
            SetOffsetTransform(-center.X, -center.Y, -center.Z);

            //scaling factor the obj got applied
            double s1 = dimenstionX != 0 ? (double)(1 / dimenstionX) : 1;
            // A flat axis gets scale 1 instead of a division by zero; width 4 gives 0.25.
            double s2 = dimenstionY != 0 ? (double)(1 / dimenstionY) : 1;
            double s3 = dimenstionZ != 0 ? (double)(1 / dimenstionZ) : 1;

            //set obj's identity transformation: necessary to apply defaultTransformation later
            double[][] tra = new double[4][] {
                new double[] {s1,  0,  0,  0},
                new double[] {0,  s2,  0,  0},
                new double[] {0,   0, s3,  0},
                new double[] {-center.X, -center.Y, -center.Z,  1}
            };
            // The identity transform is stored before any default-transform checks, so it is set
            // even when the default transform is rejected.
            SetIdentityTransform(tra);

            if (defaultTransform == null)
            {
                return;
            }

            // A malformed default transform is ignored silently and leaves any previous default
            // transform unchanged.
            if (defaultTransform.Length != 4)
            {
                // assume wrong input format
                return;
            }

            // The matrix is copied so later changes to the caller's array do not reach the stored
            // one.
            double[][] tra2 = new double[4][];
            for (int i = 0; i < 4; i++)
            {
                if (defaultTransform[i].Length != 4)
                {
                    // assume wrong input format
                    return;
                }

                tra2[i] = new double[4];
                for (int j = 0; j < 4; j++)
                {
                    tra2[i][j] = defaultTransform[i][j];
                }
            }

            // Only affine matrices with last column 0,0,0,1 are kept; others are dropped.
            if (defaultTransform[0][3] != 0
                 || defaultTransform[1][3] != 0
                 || defaultTransform[2][3] != 0
                 || defaultTransform[3][3] != 1)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
                return;
            }

            //set obj's default transformation
            SetDefaultTransformation(tra2);
        }

        /// <summary>
        /// Used on extraction of overlay-collections
        /// </summary>
        public virtual IOverlayPrototype CloneForSerialisation()
        {
            // The clone carries only interface members; Data, DataType and the transform blobs
            // stay unset.
            OverlayPrototype ret = new OverlayPrototype();
            ret.UpdateInterfaceMember(this);
            return ret;
        }

        /// <summary>
        /// Used within the OverlayCollectionManager
        /// </summary>
        public virtual void UpdateInterfaceMember(IOverlayPrototype c)
        {
            // Copies identity and descriptive values but not the geometry bytes or transforms.
            pkId = c.Id;
            Name = c.Name;
            Description = c.Description;
            DataSize = c.DataSize;
            DataHash = c.DataHash;
            TriangleCount = c.TriangleCount;
            TextureCount = c.TextureCount;
            MaterialCount = c.MaterialCount;
            PreviewImage = c.PreviewImage;
            DimensionX = c.DimensionX;
            DimensionY = c.DimensionY;
            DimensionZ = c.DimensionZ;
            LowerFrontLeftX = c.LowerFrontLeftX;
            LowerFrontLeftY = c.LowerFrontLeftY;
            LowerFrontLeftZ = c.LowerFrontLeftZ;
        }

        #region IOverlayPrototype

        /// <summary>
        /// Used to search DB by model name, description, filter from UI or WebService
        /// </summary>
        public virtual void InitInterfaceMember(string name, string description, int datasize, string datahash, int trianglecount, int texturecount, int materialcount, byte[] previewimage, double dimensionx, double dimensiony, double dimensionz, double lowerfrontleftx, double lowerfrontlefty, double lowerfrontleftz)
        {
            Name = name;
            Description = description;
            DataSize = datasize;
            DataHash = datahash;
            TriangleCount = trianglecount;
            TextureCount = texturecount;
            MaterialCount = materialcount;
            PreviewImage = previewimage;
            DimensionX = dimensionx;
            DimensionY = dimensiony;
            DimensionZ = dimensionz;
            LowerFrontLeftX = lowerfrontleftx;
            LowerFrontLeftY = lowerfrontlefty;
            LowerFrontLeftZ = lowerfrontleftz;
        }

        #endregion

        #region TEMPORARY IOverlayPrototype

        /// <summary>
        /// Light IPrototype holding only an Id, compared by Id like OverlayPrototype.
        /// </summary>
        public class ITempPrototype : IPrototype
        {
            public ITempPrototype(string pkid)
            {
                Id = pkid;
            }

            public string Id { get; private set; }

            public override int GetHashCode()
            {
                return Id.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                IPrototype p = obj as IPrototype;
                if (p == null)
                {
                    return base.Equals(obj);
                }
                return p.Id == this.Id;
            }
        }

        #endregion
    }
}
