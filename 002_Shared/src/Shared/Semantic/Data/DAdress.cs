/*
 * Holds an address (StreetName, StreetNumber, Plz, City, Country, LocalityType) plus an array of
 * Location points, and round-trips it through .NET ISerializable serialization. The serialization
 * constructor reads each value back under the same string key that GetObjectData writes, after the
 * base type has handled its own part, so the two key sets must stay identical. The points are also
 * exposed through the other IAdress interface as converted Location objects.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace MelnoNo.Shared.Semantic.Data
{
    [Serializable()]
    public class DAdress : DProperty, IAdress, global::Shared.Semantic.IAdress
    {

        private Location[] multiPoints;
        private String localityType;
        private string streetNumber;
        private string streetName;
        private string plz;
        private string city;
        private string country;

        /// <summary>
        /// Runs after the base deserialization constructor; GetString and GetValue throw when a key
        /// is absent, so a stream lacking any of these seven keys cannot be read.
        /// </summary>
        public DAdress(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reset the property value using the GetValue method.
            StreetName = info.GetString("StreetName");
            StreetNumber = info.GetString("StreetNumber");
            Plz = info.GetString("Plz");
            City = info.GetString("City");
            Country = info.GetString("Country");
            LocalityType = info.GetString("LocalityType");
            MultiPoints = (Location[])info.GetValue("MultiPoints", typeof(Location[]));
        }

        public DAdress()
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, mirroring the constructor's order; renaming a key here
            // without renaming it there breaks reading.
            base.GetObjectData(info, context);
            info.AddValue("StreetName", StreetName);
            info.AddValue("StreetNumber", StreetNumber);
            info.AddValue("Plz", Plz);
            info.AddValue("City", City);
            info.AddValue("Country", Country);
            info.AddValue("LocalityType", LocalityType);
            info.AddValue("MultiPoints", MultiPoints);
        }

        public Location[] MultiPoints
        {
            get { return multiPoints; }
            set { multiPoints = value; }
        }

        // the Shared.* tree's address (its DBuilding) has the points as its own Location
        global::Shared.Classes.Location[] global::Shared.Semantic.IAdress.MultiPoints
        {
            // Builds a new array on each call, one Shared.Classes.Location per point, made from
            // that point's Geo; a null array stays null and an empty one yields an empty array.
            get { return multiPoints == null ? null : Array.ConvertAll(multiPoints, p => new global::Shared.Classes.Location(p.Geo)); }
        }

        public String LocalityType
        {
            get { return localityType; }
            set { localityType = value; }
        }

        public String StreetNumber
        {
            get { return streetNumber; }
            set { streetNumber = value; }
        }

        public String StreetName
        {
            get { return streetName; }
            set { streetName = value; }
        }

        public String Plz
        {
            get { return plz; }
            set { plz = value; }
        }

        public String City
        {
            get { return city; }
            set { city = value; }
        }

        public String Country
        {
            get { return country; }
            set { country = value; }
        }
    }
}
