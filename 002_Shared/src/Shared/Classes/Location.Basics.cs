/*
 * Holds one point in two coordinate spaces: a float model vector and a geo vector. The two are
 * related by a single static offset and, when UpAxis is Y, an axis swap. Each instance caches both
 * vectors with a valid flag for each. Writing one side marks the other stale, and reading a stale
 * side converts it on demand through TransformGeo or TransformModel. A conversion throws unless
 * SetTransformation has first been given a non-null offset. The offset, SRID and UpAxis are static
 * and shared by all instances, and changing them does not refresh values that are already cached.
 * Equality, hashing and ToString all work on the geo side.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using SlimMath;
using Shared.Interfaces;
using GeoVector3 = MelnoNo.Shared.GeoVector3;

namespace Shared.Classes
{
    [Serializable]
    public class Location
    {
        #region static members
        /// <summary>
        /// Set by SetTransformation; IsGaussKrueger and IsUTM test it against fixed ranges.
        /// </summary>
        [NonSerialized]
        internal static int s_iSRID;
        /// <summary>
        /// Added on the way to geo space and subtracted on the way back. With UpAxis Y, its Z
        /// component pairs with geo Y and its Y component pairs with geo Z.
        /// </summary>
        [NonSerialized]
        internal static GeoVector3 s_vecTransformation = new GeoVector3();
        /// <summary>
        /// Becomes true on the first SetTransformation call with a non-null vertex and is never
        /// reset. Both conversions throw while it is false.
        /// </summary>
        [NonSerialized]
        protected static Boolean s_bTransformSet = false;
        [NonSerialized]
        private static CoordinateSystemAxis s_UpAxis;

        public static IVertex Transformation { get { return s_vecTransformation; } }

        public static int SRID { get { return s_iSRID; } }

        static Location()
        {
            UpAxis = CoordinateSystemAxis.Y;
        }
        #endregion

        #region private variables

        /// <summary>
        /// Not serialized, so after deserialization this flag is false and Geo is recomputed from
        /// the model on first read; the model is brought up to date before serializing.
        /// </summary>
        [NonSerialized]
        // should we recalculate the geo vector from the model?
        private Boolean m_bGeoValid = false;

        /// <summary>
        /// Serialized together with m_vecModel, so a deserialized instance keeps whether its model
        /// vector is current. OnSerializing makes it true before writing.
        /// </summary>
        private Boolean m_bModelValid = false;

        [NonSerialized]
        // Backing variable.
        private GeoVector3 m_vecGeo;

        // Backing variable.
        private Vector3 m_vecModel;
        #endregion

        /// <summary>
        /// If only the geo side is current, this converts to model first so the stored model vector
        /// is not stale. That conversion needs the transformation to be set.
        /// </summary>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            if (!m_bModelValid)
                TransformModel();
        }

        #region Constructors
        /// <summary>
        /// Starts at the model origin with the model marked current; geo is derived on its first
        /// read.
        /// </summary>
        public Location()
        {
            m_vecModel = new Vector3();
            m_bModelValid = true;

            m_vecGeo = new GeoVector3();
            m_bGeoValid = false;
        }

        public Location(Vector3 temp)
        {
            m_vecModel = temp;
            // A NaN height is stored as 0, but NaN in X or Y is kept.
            if (float.IsNaN(m_vecModel.Z))
                m_vecModel.Z = 0;
            m_bModelValid = true;
            m_bGeoValid = false;

            m_vecGeo = new GeoVector3();
        }

        public Location(Location copy)
        {
            // Copies only the model vector. Reading copy.Model may first convert the source from
            // geo, which throws if no transformation is set.
            m_vecModel = copy.Model;
            m_bModelValid = true;

            m_bGeoValid = false;

            m_vecGeo = new GeoVector3();
        }

        public Location(decimal x, decimal y, decimal z) :
            this(new GeoVector3(x, y, z))
        {
        }

        /// <summary>
        /// Only z is checked for NaN and replaced with 0. Both numeric overloads chain to the
        /// IVertex constructor, so they build points in geo space.
        /// </summary>
        public Location(double x, double y, double z) :
            this(new GeoVector3(x, y, double.IsNaN(z) ? 0 : z))
        {
        }

        /// <summary>
        /// Geo is current and the model stays stale until it is first read. The constructor
        /// therefore works before SetTransformation, but reading Model at that point throws.
        /// </summary>
        public Location(IVertex temp)
        {
            m_vecGeo = new GeoVector3(temp.X, temp.Y, temp.Z);
            m_bGeoValid = true;

            m_vecModel = new Vector3();
            m_bModelValid = false;
        }

        /// <summary>
        /// Copies both cached vectors and both flags directly, so cloning never triggers a
        /// conversion.
        /// </summary>
        public Location Clone()
        {
            return new Location()
            {
                m_vecModel = this.m_vecModel,
                m_vecGeo = this.m_vecGeo,
                m_bGeoValid = this.m_bGeoValid,
                m_bModelValid = this.m_bModelValid,
            };
        }
        #endregion

        #region Properties
        // Property to retrieve and set the location (resets the model location)
        public GeoVector3 Geo
        {
            // if geo invalid then recalculate it
            get
            {
                // The first read after a model write runs TransformGeo. Later reads return the
                // cached value until the model is written again.
                if (!m_bGeoValid)
                    TransformGeo();

                return m_vecGeo;
            }
            set
            {
                m_vecGeo = value;
                m_bGeoValid = true;
                m_bModelValid = false;
            }
        }

        // Property to retrieve and set the location (resets the geo location)
        public Vector3 Model
        {
            // if model invalid then recalculate it
            get
            {
                // A stale model is rebuilt from geo here, which throws if no transformation has
                // been set.
                if (!m_bModelValid)
                    TransformModel();

                return m_vecModel;
            }
            set
            {
                m_vecModel = value;
                m_bModelValid = true;
                m_bGeoValid = false;
            }
        }

        public float ModelX
        {
            get
            {
                if (!m_bModelValid)
                    TransformModel();
                return m_vecModel.X;
            }
            set
            {
                // Refreshes the whole model vector before overwriting one component; otherwise the
                // other two components would be out-of-date leftovers. ModelY and ModelZ follow
                // the same order.
                if (!m_bModelValid)
                    TransformModel();
                m_vecModel.X = value;
                m_bModelValid = true;
                m_bGeoValid = false;
            }
        }

        public float ModelY
        {
            // if model invalid then recalculate it
            get
            {
                if (!m_bModelValid)
                    TransformModel();
                return m_vecModel.Y;
            }
            set
            {
                if (!m_bModelValid)
                    TransformModel();
                m_vecModel.Y = value;
                m_bModelValid = true;
                m_bGeoValid = false;
            }
        }

        public float ModelZ
        {
            // if model invalid then recalculate it
            get
            {
                if (!m_bModelValid)
                    TransformModel();
                return m_vecModel.Z;
            }
            set
            {
                if (!m_bModelValid)
                    TransformModel();
                m_vecModel.Z = value;
                m_bModelValid = true;
                m_bGeoValid = false;
            }
        }

        public enum CoordinateFormat
        {
            EastingNorthing,
            NorthingEasting,
        }

        public static CoordinateFormat Format { get; set; }

        /// <summary>
        /// The static constructor sets this to Y and X is refused. Both conversions treat every
        /// value other than Y as z-up with no axis swap.
        /// </summary>
        public static CoordinateSystemAxis UpAxis
        {
            get { return s_UpAxis; }
            set
            {
                if (value == CoordinateSystemAxis.X)
                    throw new NotImplementedException("Location.UpAxis == CoordinateSystemAxis.X");

                s_UpAxis = value;
            }
        }

        /// <summary>
        /// Reads the static SRID, so the result reflects the last SetTransformation call rather
        /// than any single instance.
        /// </summary>
        public static bool IsGaussKrueger { get => SRID >= 31466 && SRID <= 31469; }
        public static bool IsUTM { get => SRID >= 25828 && SRID <= 25838; }
        #endregion

        #region operators
        /// <summary>
        /// Returns a new location with the negated model vector; the operand stays as it is.
        /// </summary>
        public static Location operator -(Location loc1)
        {
            // Negates in model space, so no conversion is needed when the operand's model is
            // current.
            return new Location(-loc1.Model);
        }

        public static Location operator -(Location loc1, Location loc2)
        {
            // Subtracts in geo space and wraps the result as a Location whose geo side is current.
            // Its model is derived later from that difference using the shared offset.
            return new Location(loc1.Geo - loc2.Geo);
        }

        public static Location operator +(Location loc1, Location loc2)
        {
            return new Location(loc1.Geo + loc2.Geo);
        }

        /// <summary>
        /// Overloads that take a Vector3 work in model space; those that take an IVertex work in
        /// geo space.
        /// </summary>
        public static Location operator +(Location loc1, Vector3 vec1)
        {
            return new Location(loc1.Model + vec1);
        }

        public static Location operator -(Location loc1, IVertex vec1)
        {
            return new Location(loc1.Geo - vec1);
        }

        public static Location operator +(Location loc1, IVertex vec1)
        {
            return new Location(loc1.Geo + vec1);
        }

        public static Location operator -(Location loc1, Vector3 vec1)
        {
            return new Location(loc1.Model - vec1);
        }

        public static explicit operator Vector3(Location operand)
        {
            return operand.Model;
        }

        public static explicit operator GeoVector3(Location operand)
        {
            return operand.Geo;
        }

        /// <summary>
        /// Compares the three geo components with exact ==, converting either side to geo first if
        /// needed. Two null operands count as equal.
        /// </summary>
        public static Boolean operator ==(Location locOne, Location locTwo)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(locOne, null) && ReferenceEquals(locTwo, null))
                return true;

            // If one is null, but not both, return false.
            else if (ReferenceEquals(locOne, null))
                return false;
            else if (ReferenceEquals(locTwo, null))
                return false;

            // Return true if the fields match:
            return (locOne.Geo.X == locTwo.Geo.X) && (locOne.Geo.Y == locTwo.Geo.Y) && (locOne.Geo.Z == locTwo.Geo.Z);
        }

        public static Boolean operator !=(Location locOne, Location locTwo)
        {
            return !(locOne == locTwo);
        }

        #endregion

        #region methods

        /// <summary>
        /// Stores the SRID even when transform is null. Only a non-null transform replaces the
        /// offset and enables conversions, and instances that already have cached vectors are not
        /// recomputed.
        /// </summary>
        public static void SetTransformation(int iSRID, IVertex transform)
        {
            s_iSRID = iSRID;
            if (transform != null)
            {
                s_vecTransformation = new GeoVector3(transform);
                s_bTransformSet = true;

                // A negative SRID is replaced by one inferred from the whole millions of the
                // offset's X. An X that fits no branch, such as 20,000,000, leaves the negative
                // value in place.
                if (iSRID < 0)
                {
                    if (transform.X > 1000000 && transform.X < 10000000)
                    {
                        // Example: X = 3,512,345 gives t = (3512345 - 512345) / 1000000 = 3 and
                        // SRID 31467, which falls in the IsGaussKrueger range.
                        var t = ((int)transform.X - ((int)transform.X % 1000000)) / 1000000;
                        s_iSRID = 31464 + t;
                    }
                    else if (transform.X < 1000000)
                    {
                        // Any X below 1,000,000, including negative values, maps to 25832.
                        s_iSRID = 25832;
                    }
                    else if (transform.X > 28000000 && transform.X < 39000000)
                    {
                        // Example: X = 32,512,345 gives t = 32 and SRID 25832, and X = 33,100,000
                        // gives 25833; both fall in the IsUTM range.
                        var t = ((int)transform.X - ((int)transform.X % 1000000)) / 1000000;
                        s_iSRID = 25800 + t;
                    }
                }
            }
        }

        public override string ToString()
        {
            return Geo.ToString();
        }

        // Transform the Geo vector from the 3d vector.
        private void TransformGeo()
        {
            // abort if we have no transformation
            if (!s_bTransformSet)
                throw new Exception("Geo transformation not set yet!");

            if (UpAxis == CoordinateSystemAxis.Y) // !LHS!
            {
                m_vecGeo = new GeoVector3(m_vecModel.X, m_vecModel.Z, m_vecModel.Y); // swap y (height) and z (north/south)
                m_vecGeo.X = -m_vecGeo.X; // invert x (east/west)
            }
            else
            {
                m_vecGeo = new GeoVector3(m_vecModel.X, m_vecModel.Y, m_vecModel.Z);
            }
            // Worked example with UpAxis Y and offset (500000, 100, 5000000): model (10, 2, 30)
            // becomes (-10, 30, 2) after the swap and inversion, then geo (499990, 5000030, 102).
            m_vecGeo.X += s_vecTransformation.X;
            if (UpAxis == CoordinateSystemAxis.Y)
            {
                m_vecGeo.Y += s_vecTransformation.Z;
                m_vecGeo.Z += s_vecTransformation.Y;
            }
            else
            {
                m_vecGeo.Y += s_vecTransformation.Y;
                m_vecGeo.Z += s_vecTransformation.Z;
            }
            m_bGeoValid = true;
        }

        // Transform the 3d vector from the geo vector.
        private void TransformModel()
        {
            // abort if we have no transformation
            if (!s_bTransformSet)
                throw new Exception("Model transformation not set yet!");

            // The exact inverse of TransformGeo apart from float rounding, so the geo (499990,
            // 5000030, 102) from that example comes back as model (10, 2, 30).
            GeoVector3 tempVec = m_vecGeo;

            //Y is height here not N/S specifically so no -y inversion and z is N/S!
            if (UpAxis == CoordinateSystemAxis.Y)
            {
                // Negates and then adds the offset, because TransformGeo computed geo X as offset
                // X minus model X.
                tempVec.X = -tempVec.X;
                tempVec.X += s_vecTransformation.X;
            }
            else
            {
                tempVec.X -= s_vecTransformation.X;
            }

            if (UpAxis == CoordinateSystemAxis.Y)
            {
                tempVec.Y -= s_vecTransformation.Z;
                tempVec.Z -= s_vecTransformation.Y;
            }
            else
            {
                tempVec.Y -= s_vecTransformation.Y;
                tempVec.Z -= s_vecTransformation.Z;
            }

            // In the y-up case, tempVec.Z goes to model Y and tempVec.Y goes to model Z, undoing
            // the swap in TransformGeo. The casts to float lose more precision the farther geo
            // lies from the offset.
            if (UpAxis == CoordinateSystemAxis.Y)
                m_vecModel = new Vector3((float)tempVec.X, (float)tempVec.Z, (float)tempVec.Y);
            else
                m_vecModel = new Vector3((float)tempVec.X, (float)tempVec.Y, (float)tempVec.Z);
            m_bModelValid = true;
        }
        #endregion

        #region equality
        /// <summary>
        /// Uses the same geo comparison as ==, but through GeoVector3.Equals. The same reference
        /// returns true without any conversion.
        /// </summary>
        public bool Equals(Location other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return other.Geo.Equals(Geo);
        }

        public override Boolean Equals(Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
                return false;

            // Because of the exact-type check below, an instance of a derived class is never equal
            // to a plain Location through this overload.
            if (ReferenceEquals(this, obj))
                return true;

            // If parameter cannot be cast to Location return false.
            if (obj.GetType() != typeof(Location))
                return false;

            // Return true if the fields match:
            return Equals((Location)obj);
        }

        /// <summary>
        /// Hashes the geo vector to match Equals. Reading Geo may convert and cache it, which
        /// throws if only the model is current and no transformation is set.
        /// </summary>
        public override int GetHashCode()
        {
            var hashvalue = this.Geo.GetHashCode();
            return hashvalue;
        }
        #endregion
    }
}
