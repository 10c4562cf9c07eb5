/*
 * Describes an axis-aligned box as a centre point string plus width, height and depth, all written
 * as XML child elements. The two-vertex constructor derives these from the min and max corners,
 * and the empty constructor lets the serializer create a blank box. Clone makes a shallow copy,
 * and every field is a string or a float.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Globalization;
using Shared.Interfaces;

namespace Shared.CCF3
{
    [DesignerCategory("code")]
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class CompactCityModelBoundingBox
    {
        private string centerPointField;
        private float widthField;
        private float depthField;
        private float heightField;

        public CompactCityModelBoundingBox() { }

        public CompactCityModelBoundingBox(IVertex min, IVertex max)
        {
            // Each extent is max minus min on that axis, so a min above max gives a negative
            // extent.
            var w = max.X - min.X;
            var h = max.Y - min.Y;
            var d = max.Z - min.Z;
            // The centre is min plus half the extent on each axis; min (0,0,0) and max (10,4,6)
            // give (5,2,3).
            IVertex center = new MelnoNo.Shared.GeoVector3((min.X + w / 2), (min.Y + h / 2), (min.Z + d / 2));

            // Invariant culture keeps a dot as the decimal separator whatever the machine locale,
            // so a centre of (5.5,2,3) becomes "5.5 2 3".
            this.CenterPoint = center.X.ToString(CultureInfo.InvariantCulture) + " " + center.Y.ToString(CultureInfo.InvariantCulture) + " " + center.Z.ToString(CultureInfo.InvariantCulture);

            // The casts to float may round very large or very precise extents.
            this.Width = (float)w;
            // Y is the vertical axis: Height takes the Y extent and Depth the Z extent.
            this.Height = (float)h;
            this.Depth = (float)d;
        }

        public string CenterPoint
        {
            get { return this.centerPointField; }
            set { this.centerPointField = value; }
        }

        public float Width
        {
            get { return this.widthField; }
            set { this.widthField = value; }
        }

        public float Depth
        {
            get { return this.depthField; }
            set { this.depthField = value; }
        }

        public float Height
        {
            get { return this.heightField; }
            set { this.heightField = value; }
        }

        public CompactCityModelBoundingBox Clone()
        {
            return (CompactCityModelBoundingBox)this.MemberwiseClone();
        }
    }
}
