/*
 * Stores rendering materials so that one owner never keeps two records with the same colors, power
 * and alpha. GetMaterial builds a key from those values, looks it up in the NHibernate session,
 * and either raises the found material's RefCount or saves a new one with RefCount 1. Two static
 * per-session dictionaries let callers turn lookup off for a session, which makes GetMaterial
 * return null, and count the new materials saved in a session. GetMaterial only reads and
 * increments these entries and never adds one, so a session has a flag or a counter only if
 * outside code put it there.
 */
using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data.Components;


namespace MELLAZO.LorvaTo.Domain.Data
{
    [Serializable]
    public class Material
    {
        /// <summary>
        /// Primary key built by CalcHashCode, so equal input values give the same id for the same
        /// owner.
        /// </summary>
        public virtual string pkId { get; protected set; }

        #region       =========== properties  ===========
        public virtual float Alpha { get; protected set; }
        public virtual float Power { get; protected set; }
        public virtual ColorValue Diffuse { get; protected set; }
        public virtual ColorValue Ambient { get; protected set; }
        public virtual ColorValue Specular { get; protected set; }
        public virtual ColorValue Emissive { get; protected set; }
        /// <summary>
        /// Counts how many GetMaterial calls handed out this material. Nothing here ever decreases
        /// it.
        /// </summary>
        public virtual int RefCount { get; set; }
        /// <summary>
        /// Guards only the two static dictionaries. The session lookup and save in GetMaterial run
        /// outside the lock.
        /// </summary>
        public static readonly object _LockObj = new object();

        public static Dictionary<NHibernate.ISession, bool> GetMaterialEnabled
        {
            get { return _GetMaterialEnabled; }
        }

        public static Dictionary<NHibernate.ISession, int> TotalMaterialsSaved
        {
            get { return _TotalMaterialsSaved; }
        }
        #endregion

        #region       //=== (Static)fields ===//
        /// <summary>
        /// Default power used by the shorter GetMaterial overloads.
        /// </summary>
        private const float _fDefaultPower = 16f;
        private const float _fDefaultAlpha = 1.0f;
        private static readonly ColorValue _DefaultColor = ColorValue.Null();
        /// <summary>
        /// Per-session switch. A false value makes GetMaterial return null for that session. A
        /// missing entry counts as enabled.
        /// </summary>
        private static readonly Dictionary<NHibernate.ISession, bool> _GetMaterialEnabled = new Dictionary<NHibernate.ISession, bool>();
        /// <summary>
        /// Per-session count of materials newly saved by GetMaterial. It is incremented only for
        /// sessions that already have an entry.
        /// </summary>
        private static readonly Dictionary<NHibernate.ISession, int> _TotalMaterialsSaved = new Dictionary<NHibernate.ISession, int>();
        #endregion

        #region       //=== Construction ===//
        /// <summary>
        /// Get a material for the owner. Try to find an existing one, create a new
        /// material otherwise. This method increments the reference counter and
        /// saves or updates the material in the session.
        /// </summary>
        public static Material GetMaterial(NHibernate.ISession session, ModelOwner owner,
                                                ColorValue cvDiffuse, ColorValue cvAmbient,
                                                ColorValue cvSpecular, ColorValue cvEmissive,
                                                float fPower, float fAlpha)
        {
            lock (_LockObj)
            {
                // Only an explicit false entry disables lookup. Sessions without an entry carry
                // on.
                if (GetMaterialEnabled.ContainsKey(session) && !GetMaterialEnabled[session])
                {
                    return null;
                }
            }

            // The key depends on the owner as well as the values, so two owners with identical
            // colors still get separate materials.
            string strKey = CalcHashCode(owner, cvDiffuse, cvAmbient, cvSpecular, cvEmissive, fPower, fAlpha);
            Material mat = session.Get<Material>(strKey);
            // A miss means no material with this key exists in the session or the database, so a
            // new one is created with that same key.
            if (mat == null)
            {
                // new material...
                mat = new Material(owner, strKey, cvDiffuse, cvAmbient, cvSpecular, cvEmissive, fPower, fAlpha);
                // The new material starts at 1 because this call is its first user.
                mat.RefCount = 1;
                session.Save(mat);
                lock (_LockObj)
                {
                    if (TotalMaterialsSaved.ContainsKey(session))
                    {
                        ++TotalMaterialsSaved[session];
                    }
                }
            }
            else
            {
                // An existing material is shared. The count goes up and the change is handed to
                // the session, which writes it when the session flushes.
                mat.RefCount += 1;
                session.Update(mat);
            }
            return mat;
        }

        public static Material GetMaterial(NHibernate.ISession session, ModelOwner owner,
                                                ColorValue cvDiffuse, float fAmbientIntensity)
        {
            // Derives ambient from diffuse with ColorValue's * operator, for example diffuse times
            // 0.5 for half intensity. Specular and emissive use ColorValue.Null(), power is 16 and
            // alpha is 1.
            return GetMaterial(session, owner, cvDiffuse, cvDiffuse * fAmbientIntensity, _DefaultColor, _DefaultColor,
                                _fDefaultPower, _fDefaultAlpha);
        }

        public static Material GetMaterial(NHibernate.ISession session, ModelOwner owner,
                                                ColorValue cvDiffuse, ColorValue cvAmbient)
        {
            return GetMaterial(session, owner, cvDiffuse, cvAmbient, _DefaultColor, _DefaultColor,
                                _fDefaultPower, _fDefaultAlpha);
        }

        public static Material GetMaterial(NHibernate.ISession session, ModelOwner owner,
                                                ColorValue cvDiffuse, ColorValue cvAmbient,
                                                ColorValue cvSpecular, ColorValue cvEmissive)
        {
            return GetMaterial(session, owner, cvDiffuse, cvAmbient, cvSpecular, cvEmissive,
                                _fDefaultPower, _fDefaultAlpha);
        }

        /// <summary>
        /// Packs the inputs into 20 bytes: RGB of the four colors take bytes 0 to 11, and the 4
        /// bytes of each float take bytes 12 to 15 (power) and 16 to 19 (alpha). The bytes are
        /// hashed with Tools.MD5Hash.ComputeHash, and owner.GetChildId turns the hash into the id.
        /// </summary>
        private static string CalcHashCode(ModelOwner owner, 
                                            ColorValue cvDiffuse, ColorValue cvAmbient, 
                                            ColorValue cvSpecular, ColorValue cvEmissive, 
                                            float fPower, float fAlpha)
        {
            byte[] data = new byte[20]; 
            
            int iOffset = 0;
            // Only Red, Green and Blue go into the key. Colors that differ in any other component
            // yield the same key.
            data[iOffset++] = cvDiffuse.Red;
            data[iOffset++] = cvDiffuse.Green;
            data[iOffset++] = cvDiffuse.Blue;

            data[iOffset++] = cvAmbient.Red;
            data[iOffset++] = cvAmbient.Green;
            data[iOffset++] = cvAmbient.Blue;

            data[iOffset++] = cvSpecular.Red;
            data[iOffset++] = cvSpecular.Green;
            data[iOffset++] = cvSpecular.Blue;

            data[iOffset++] = cvEmissive.Red;
            data[iOffset++] = cvEmissive.Green;
            data[iOffset++] = cvEmissive.Blue;

            // BitConverter writes the float's raw bits in machine byte order. Values that compare
            // equal but have different bits, such as 0f and -0f, give different keys.
            byte[] powerAsBytes = BitConverter.GetBytes(fPower);
            for(int i=0;i<powerAsBytes.Length;i++)
            {
                data[iOffset++] = powerAsBytes[i];
            }
            
            byte[] alphaAsBytes = BitConverter.GetBytes(fAlpha);
            for(int i=0;i<alphaAsBytes.Length;i++)
            {
                data[iOffset++] = alphaAsBytes[i];
            }
            
            return owner.GetChildId(Tools.MD5Hash.ComputeHash(data));
        }

        #endregion

        /// <summary>
        /// Leaves pkId unset and fills the four colors with new ColorValue instances so they are
        /// never null. CloneForSerialisation starts from this constructor.
        /// </summary>
        protected Material()
        {
            Diffuse = new ColorValue();
            Ambient = new ColorValue();
            Specular = new ColorValue();
            Emissive = new ColorValue();
        }

        /// <summary>
        /// Takes the id as given and does not recompute it from the values.
        /// </summary>
        public Material(ModelOwner owner, string strId, 
                                                ColorValue cvDiffuse, ColorValue cvAmbient,
                                                ColorValue cvSpecular, ColorValue cvEmissive,
                                                float fPower, float fAlpha)
        {
            pkId = strId;
            Diffuse = cvDiffuse;
            Ambient = cvAmbient;
            Specular = cvSpecular;
            Emissive = cvEmissive;
            Power = fPower;
            Alpha = fAlpha;
        }

        /// <summary>
        /// Copies id, scalars and RefCount. Each color is copied through its own
        /// CloneForSerialisation.
        /// </summary>
        public virtual Material CloneForSerialisation()
        {
            Material mat = new Material();
            mat.pkId = pkId;
            mat.Alpha = Alpha;
            mat.Power = Power;
            mat.RefCount = RefCount;
            mat.Diffuse = Diffuse.CloneForSerialisation();
            mat.Ambient = Ambient.CloneForSerialisation();
            mat.Specular = Specular.CloneForSerialisation();
            mat.Emissive = Emissive.CloneForSerialisation();
            return mat;
        }

        /// <summary>
        /// Two materials are equal when their pkIds match. Any non-Material falls through to
        /// object.Equals, which compares references, so the result is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            Material mat = obj as Material;
            if(mat == null)
            {
                return base.Equals(obj);
            }
            return mat.pkId == pkId;
        }

        /// <summary>
        /// Requires pkId to be set, because the hash is taken from it.
        /// </summary>
        public override int GetHashCode()
        {
            return pkId.GetHashCode();
        }
    }
}
