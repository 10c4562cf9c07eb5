using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Microsoft.Xna.Framework;

namespace MelnoNo.Shared
{
    [System.Serializable]
    public class Location : ICloneable
    {
        #region Transformation
        /// <summary>
        /// The real-world (cartesian) location of the minimum of the city model.
        /// </summary>
        [NonSerialized]
        internal static GeoVector3 s_vecTransformation;

        [NonSerialized]
        protected static bool s_bTransformSet = false;
        #endregion

        /// <summary>
        /// Setting this also marks the offset as set. Until then any lazy conversion between Geo
        /// and Model throws.
        /// </summary>
        public static GeoVector3 Transformation
        {
            get { return s_vecTransformation; }
            set
            {
                s_vecTransformation = value;
                s_bTransformSet = true;
            }
        }

        #region CoordinateFormat
        public enum CoordinateFormat
        {
            EastingNorthing = 0,
            NorthingEasting = 1
        }

        public static CoordinateFormat Format { get; set; }
        #endregion


        #region Simple Arithmetic Operators and Conversions
        //unary negation - a new location with the negated model vector; the operand stays as it is
        public static Location operator -(Location loc1) { return new Location(-loc1.Model); }

        /// <summary>
        /// Results are built from Model values, so reading them needs the transformation when an
        /// operand holds only Geo.
        /// </summary>
        public static Location operator -(Location loc1, Location loc2) { return new Location(loc1.Model - loc2.Model); }
        public static Location operator +(Location loc1, Location loc2) { return new Location(loc1.Model + loc2.Model); }

        public static Location operator +(Location loc1, Vector3 vec1) { return new Location(loc1.Model + vec1); }
        public static Location operator -(Location loc1, Vector3 vec1) { return new Location(loc1.Model - vec1); }

        public static explicit operator Vector3(Location operand)        { return operand.Model; }
        public static explicit operator GeoVector3(Location operand)     { return operand.Geo; }          

        /// <summary>
        /// Compares Geo values. A side that holds only Model is converted first, which throws if no
        /// transformation is set.
        /// </summary>
        public static bool operator ==(Location locOne, Location locTwo)
        {
            // If both are null, return true.
            if (System.Object.ReferenceEquals(locOne, null) && System.Object.ReferenceEquals(locTwo, null))
            {
                return true;
            }

            // If only one of them is null - false
            if (System.Object.ReferenceEquals(locOne, null))
            {
                return false;
            }
            else if (System.Object.ReferenceEquals(locTwo, null))
            {
                return false;
            }

            // Return true if the fields match:
            return locOne.Geo.X == locTwo.Geo.X && locOne.Geo.Y == locTwo.Geo.Y && locOne.Geo.Z == locTwo.Geo.Z;
        }
        public static bool operator !=(Location locOne, Location locTwo)
        {
            return !(locOne == locTwo);
        }
        #endregion

        public override string ToString()
        {
            return "[" + ModelX.ToString() + " | " + ModelY + " | " + ModelZ + "]";
        }

        public string ToStringXML()
        {
            // Replaces commas so that cultures using a comma as the decimal separator still write
            // dot decimals.
            return string.Format("{0} {1} {2}", ModelX, ModelY, ModelZ).Replace(",",".");
        }

        public Location() { }
        public Location(Vector3 model)
        {
            // Only the model form is valid here. Geo is computed on first read.
            m_vecModel = model;
            m_bModelValid = true;
            m_bGeoValid = false;

            m_vecGeo = new GeoVector3();
        }

        public Location(decimal x, decimal y, decimal z): this( new GeoVector3(x, y, z) ){  }

        public Location(GeoVector3 geo)
        {
            // Copies the components into a new GeoVector3 rather than keeping the argument itself.
            m_vecGeo = new GeoVector3(geo.X, geo.Y, geo.Z);
            m_bGeoValid = true;

            m_vecModel = new Vector3();
            m_bModelValid = false;
        }

        /* Members */
        #region Vector
        #region GeoVector
        /// <summary>
        /// Member to keep track of the geo validity of the position
        /// </summary>
         [NonSerialized]
        private bool m_bGeoValid = false;
        /// <summary>
        /// Geo and its flag are not serialized. A deserialized instance keeps only the model form,
        /// which is brought up to date before serializing.
        /// </summary>
        [NonSerialized]
        private GeoVector3 m_vecGeo;

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            if (!m_bModelValid)
                TransformModel();
        }

        /// <summary>
        /// Gives the world position of the location.
        /// </summary>
        public GeoVector3 Geo
        {
            get
            {
                // Converts lazily from the model form and caches the result until Model or a
                // component is set.
                if (m_bGeoValid != true)
                    TransformGeo();

                return m_vecGeo;
            }

            set
            {
                // Setting Geo makes the model form stale. It is recomputed on the next read.
                m_vecGeo = value;
                m_bGeoValid = true;

                m_bModelValid = false;
            }
        }
        #endregion

        #region ModelVector
        /// <summary>
        /// Member to keep track of the model validity of the position
        /// </summary>
        private bool m_bModelValid = false;
        private Vector3 m_vecModel;

        /// <summary>
        /// Gives the model position of the location.
        /// </summary>
        public Vector3 Model
        {
            get 
            {
                if (m_bModelValid != true)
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
                if (m_bModelValid != true)
                    TransformModel();

                return m_vecModel.X;
            }

            set
            {
                if (m_bModelValid != true)
                    TransformModel();

                m_vecModel.X = value;
                m_bModelValid = true;

                m_bGeoValid = false;
            }
        }

        public float ModelY
        {
            get
            {
                if (m_bModelValid != true)
                    TransformModel();
                
                return m_vecModel.Y;
            }

            set
            {
                if (m_bModelValid != true)
                    TransformModel();

                m_vecModel.Y = value;
                m_bModelValid = true;

                m_bGeoValid = false;
            }
        }

        public float ModelZ
        {
            get
            {
                if (m_bModelValid != true)
                    TransformModel();
                
                return m_vecModel.Z;
            }

            set
            {
                if (m_bModelValid != true)
                    TransformModel();

                m_vecModel.Z = value;
                m_bModelValid = true;

                m_bGeoValid = false;
            }
        }
        #endregion
        #endregion Vector

        #region Transformation
        /// <summary>
        /// Transforms the model vector into the geo vector.
        /// </summary>
        /// <remarks>MelnoNo uses EastingNorthiungElevation for cartesian coordinates.
        /// We use NorthingElevationEasting for model coordinates. Therefore conversion is needed</remarks>
        private void TransformGeo()
        {
            if (!s_bTransformSet)
                throw new Exception("Geo transformation not set yet!");

            // Inverse of TransformModel. Model (X, Y, Z) becomes geo (X, Z, Y), X is negated, and
            // then the offset is added back.
            m_vecGeo = new GeoVector3(m_vecModel.X, m_vecModel.Z, m_vecModel.Y);
            m_vecGeo.X = -m_vecGeo.X;
            m_vecGeo.X = m_vecGeo.X + s_vecTransformation.X;
            m_vecGeo.Y = m_vecGeo.Y + s_vecTransformation.Z;
            m_vecGeo.Z = m_vecGeo.Z + s_vecTransformation.Y;

            m_bGeoValid = true;
        }

        /// <summary>
        /// Transforms the geo vector into the model vector.
        /// </summary>
        /// <remarks>MelnoNo uses EastingNorthiungElevation for cartesian coordinates.
        /// We use NorthingElevationEasting for model coordinates. Therefore conversion is needed</remarks>
        private void TransformModel()
        {
            if (s_bTransformSet == false)
                throw new System.Exception("Model transformation not set yet!");

            /*
             * Note: we are dealing with large numbers here. The model vector is stored
             * as floats, so we are suffering from floating-point inaccuracies - e.g.
             * moving the camera along the x-axis may result in a slightly shaken
             * city model.
             */
            //calculate the model location based on the translated position
            //(convert between easting, northing, elevation scheme of melnoNo
            //to northing, elevation, easting of XNA)
            GeoVector3 v = m_vecGeo;
            // Example with offset (1000, 20, 5000) and geo (1010, 5030, 25): X gives -1010 + 1000
            // = -10, Y gives 5030 - 5000 = 30, and Z gives 25 - 20 = 5.
            v.X = -v.X;
            v.X = v.X + s_vecTransformation.X;
            v.Y = v.Y - s_vecTransformation.Z;
            v.Z = v.Z - s_vecTransformation.Y;

            // Swaps back to model order, which gives (-10, 5, 30) for the example. The cast to
            // float loses precision on large coordinates.
            m_vecModel = new Vector3((float)v.X, (float)v.Z, (float)v.Y);

            m_bModelValid = true;
        }
        #endregion Transformation

        public object Clone()
        {
            // Copies both forms and their validity flags, so the clone needs no conversion and
            // needs no transformation set.
            Location myNewLocation = new Location();

            myNewLocation.m_vecModel = m_vecModel;
            myNewLocation.m_vecGeo = m_vecGeo;

            myNewLocation.m_bGeoValid = m_bGeoValid;
            myNewLocation.m_bModelValid = m_bModelValid;

            return myNewLocation;
        }
    }
}
