/*
 * Converts coordinates between UTM, Gauss-Krüger and geographic latitude/longitude, mostly by
 * filling GeoUtility.GeoSystem objects and calling ConvertTo, with one hand-written series for
 * Gauss-Krüger to geographic. LocationToLbwGs84 picks a conversion from the static Location.SRID.
 * Transform dispatches on an input and output SRID pair and rewrites the coordinates in place. The
 * remaining methods each wrap one conversion and return the nested GkPos, LbPos or UtmPos structs.
 * LbPos holds latitude first, while Transform writes longitude to x and latitude to y.
 */
using System;
using GeoUtility.GeoSystem;

namespace Shared.Classes
{
    public static class GeoTransformation
    {
        /// <summary>
        /// Degrees per radian: GkToLbwGs84Nodateshift multiplies by it to get degrees and divides
        /// by it to get radians.
        /// </summary>
        private const double RAD = 57.29577951308232;
        private const double ECCSQUARED = 0.0067192188;
        private const double POLARRADIUS = 6398786.849;

        /// <summary>
        /// Returns true only when a UTM or Gauss-Krüger conversion ran. Every other case, including
        /// a thrown exception, yields the fixed fallback position with false. That fallback is
        /// nonzero, so its IsValid is true and only the return value signals success.
        /// </summary>
        public static bool LocationToLbwGs84(Location location, out LbPos lbwGs84)
        {
            var ok = false;
            try
            {
                // The SRID comes from the static Location.SRID, not from the passed instance; only
                // X and Y are read from location.Geo.
                int srid = Location.SRID;
                double x = (double)location.Geo.X;
                double y = (double)location.Geo.Y;
                // SRIDs 25828 to 25838 map to UTM zones 28 to 38, e.g. 25832 gives zone 32. An
                // easting of 100000 or less ends in the fallback.
                if (srid >= 25828 && srid <= 25838 && x > 100000)
                {
                    int zone = 28 + srid - 25828;
                    string band = "N";
                    // An easting above one million carries a zone prefix. For example, 33412345
                    // under SRID 25832 gives val 33, which replaces zone 32, and x becomes 412345.
                    // A prefix below 10 is still stripped but leaves the SRID zone in place.
                    if (x > 1000000)
                    {
                        int val = (int)x / 1000000;
                        if (val != zone && val >= 10)
                        {
                            zone = val;
                        }
                        x = x - (val * 1000000);
                    }
                    lbwGs84 = UtmToLbwGs84(zone, band, x, y);
                    ok = true;
                }
                else if (srid >= 31466 && srid <= 31469 && x > 100000)
                {
                    lbwGs84 = GkToLbwGs84(x, y);
                    ok = true;
                }
                else if (srid == -1)
                {
                    lbwGs84 = new LbPos(51.838981, 6.655918);
                }
                else
                {
                    lbwGs84 = new LbPos(51.838981, 6.655918);
                }
            }
            catch (Exception)
            {
                lbwGs84 = new LbPos(51.838981, 6.655918);
            }

            return ok;
        }

        /// <summary>
        /// Computes latitude and longitude from a Gauss-Krüger easting with its zone digit, using
        /// the constants above instead of GeoUtility. For example, x = 2550000 gives zone 2 and
        /// withoutzone 50000, and zone * 3 adds 6 degrees to the longitude.
        /// </summary>
        public static LbPos GkToLbwGs84Nodateshift(double x, double y)
        {
            double zone;
            double withoutzone;
            double pre;
            double b2;
            double b4;
            double b1;
            double eval;
            double t;
            double etasqu;
            double nd;
            double bprime;
            double fe;
            double geo1;
            double geo2;
            zone = x / 1000000.0;
            zone = Math.Truncate(zone);
            withoutzone = x - (zone * 1000000.0) - 500000.0;
            // The polynomial in pre squared yields a latitude in arcseconds, which the next two
            // steps turn into degrees and then radians.
            pre = y / 10000855.7646;
            eval = pre * pre;
            bprime = 325632.08677 * pre * (((((((0.00000562025 * eval) - 0.0000436398) * eval + 0.00022976983) * eval - 0.00113566119) * eval + 0.00424914906) * eval - 0.00831729565) * eval + 1.0);
            bprime = bprime / 3600.0;
            bprime = bprime / RAD;
            b2 = Math.Cos(bprime);
            // t is the tangent of that latitude and etasqu its squared cosine scaled by
            // ECCSQUARED. b4 is the zone-relative easting in units of nd.
            t = Math.Sin(bprime) / Math.Cos(bprime);
            etasqu = ECCSQUARED * (Math.Cos(bprime) * Math.Cos(bprime));
            nd = POLARRADIUS / (Math.Sqrt(1 + etasqu));
            b4 = withoutzone / nd;
            // b1 corrects bprime by series terms in b4 squared and b4 to the fourth, then returns
            // to degrees. fe is the matching odd-power series, divided by cos(bprime) and shifted
            // by zone * 3 degrees to give the longitude.
            b1 = bprime - (b4 * b4 * t * (1 + etasqu)) / 2.0 + (b4 * b4 * b4 * b4 * t * (5 + 3 * t * t + 6 * etasqu - 6 * etasqu * t * t)) / 24.0;
            b1 = b1 * RAD;
            fe = b4 - ((b4 * b4 * b4 * (1 + 2 * t * t + etasqu)) / 6) + (b4 * b4 * b4 * b4 * b4 * (1 + 28 * t * t + 24 * t * t * t * t)) / 120.0;
            geo2 = (fe * RAD) / b2 + (zone * 3.0);
            geo1 = b1;
            return new LbPos(geo1, geo2);
        }

        /// <summary>
        /// Uses GeoUtility's own conversion, unlike GkToLbwGs84Nodateshift.
        /// </summary>
        public static LbPos GkToLbwGs84(double x, double y)
        {
            var gkrPos = new GeoUtility.GeoSystem.GaussKrueger();
            gkrPos.East = x;
            gkrPos.North = y;
            var gsiPos = gkrPos.ConvertTo<GeoUtility.GeoSystem.Geographic>();

            return new LbPos(gsiPos.Latitude, gsiPos.Longitude);
        }
        public static LbPos UtmToLbwGs84(double x, double y)
        {
            return UtmToLbwGs84(32, "U", x, y);
        }
        /// <summary>
        /// LocationToLbwGs84 passes band N here, while Transform and the two-argument overload pass
        /// U.
        /// </summary>
        public static LbPos UtmToLbwGs84(int zone, string band, double x, double y)
        {
            var utmPos = new UTM(zone, band, x, y);
            var gsiPos = utmPos.ConvertTo<GeoUtility.GeoSystem.Geographic>();

            return new LbPos(gsiPos.Latitude, gsiPos.Longitude);
        }

        public static GkPos LbwGs84ToGk(double lat, double lon)
        {
            var gsiPos = new GeoUtility.GeoSystem.Geographic();
            gsiPos.Latitude = lat;
            gsiPos.Longitude = lon;
            var gkPos = gsiPos.ConvertTo<GaussKrueger>();

            return new GkPos(gkPos.East, gkPos.North);
        }
        /// <summary>
        /// The result is read through the Geocentric base type. UtmPos keeps no zone, so the caller
        /// never sees which zone the conversion chose.
        /// </summary>
        public static UtmPos LbwGs84ToUtm(double lat, double lon)
        {
            var gsiPos = new GeoUtility.GeoSystem.Geographic();
            gsiPos.Latitude = lat;
            gsiPos.Longitude = lon;
            var utmPos = gsiPos.ConvertTo<UTM>();

            return new UtmPos(((GeoUtility.GeoSystem.Base.Geocentric)utmPos).East, ((GeoUtility.GeoSystem.Base.Geocentric)utmPos).North);
        }

        /// <summary>
        /// Returns true on success. Any other pair, including two SRIDs of one system, returns
        /// false and leaves x and y unchanged. The zone of a UTM or Gauss-Krüger output comes from
        /// the conversion, not from outputSrid.
        /// </summary>
        public static bool Transform(ref double x, ref double y, int inputSrid, int outputSrid)
        {
            if (inputSrid >= 25828 && inputSrid <= 25838)
            {
                if (outputSrid >= 31466 && outputSrid <= 31469)
                {
                    // Input is read in the UTM zone given by the input SRID, band U.
                    var output = GeoTransformation.UtmToGk(28 + inputSrid - 25828, "U", x, y);

                    x = output.X;
                    y = output.Y;

                    return true;
                }
                else if (outputSrid == 4326)
                {
                    var output = GeoTransformation.UtmToLbwGs84(28 + inputSrid - 25828, "U", x, y);

                    x = output.Lon;
                    y = output.Lat;

                    return true;
                }

                return false;
            }
            else if (inputSrid >= 31466 && inputSrid <= 31469)
            {
                if (outputSrid >= 25828 && outputSrid <= 25838)
                {
                    var output = GeoTransformation.GkToUtm(x, y);

                    x = output.X;
                    y = output.Y;

                    return true;
                }
                else if (outputSrid == 4326)
                {
                    var output = GeoTransformation.GkToLbwGs84(x, y);

                    x = output.Lon;
                    y = output.Lat;

                    return true;
                }

                return false;
            }
            else if (inputSrid == 4326)
            {
                if (outputSrid >= 25828 && outputSrid <= 25838)
                {
                    // x holds longitude and y latitude, hence the swapped arguments.
                    var output = GeoTransformation.LbwGs84ToUtm(y, x);

                    x = output.X;
                    y = output.Y;

                    return true;
                }
                else if (outputSrid >= 31466 && outputSrid <= 31469)
                {
                    var output = GeoTransformation.LbwGs84ToGk(y, x);

                    x = output.X;
                    y = output.Y;

                    return true;
                }

                return false;
            }

            return false;
        }

        public static UtmPos GkToUtm(double x, double y)
        {
            var gkPos = new GaussKrueger();
            gkPos.East = x;
            gkPos.North = y;

            var utmPos = gkPos.ConvertTo<UTM>();
            return new UtmPos(((GeoUtility.GeoSystem.Base.Geocentric)utmPos).East, ((GeoUtility.GeoSystem.Base.Geocentric)utmPos).North);
        }

        /// <summary>
        /// Defaults to zone 32, band U, like the two-argument UtmToLbwGs84.
        /// </summary>
        public static GkPos UtmToGk(double x, double y)
        {
            return UtmToGk(32, "U", x, y);
        }
        public static GkPos UtmToGk(int zone, string band, double x, double y)
        {
            var utmPos = new UTM(zone, band, x, y);
            var gkPos = utmPos.ConvertTo<GaussKrueger>();

            return new GkPos(gkPos.East, gkPos.North);
        }

        public struct GkPos
        {
            public double X;
            public double Y;

            public GkPos(double x, double y)
            {
                X = x;
                Y = y;
            }

            public void SetPos(double x, double y)
            {
                X = x;
                Y = y;
            }

            public void GetPos(out double x, out double y)
            {
                x = X;
                y = Y;
            }
        }

        public struct LbPos
        {
            public double Lat;
            public double Lon;

            /// <summary>
            /// Only a position where both values are within float.Epsilon of zero counts as
            /// invalid.
            /// </summary>
            public bool IsValid { get { return !(Math.Abs(Lat - 0) < float.Epsilon && Math.Abs(Lon - 0) < float.Epsilon); } }

            public LbPos(double lat, double lon)
            {
                Lat = lat;
                Lon = lon;
            }

            public void SetPos(double lat, double lon)
            {
                Lat = lat;
                Lon = lon;
            }

            public void GetPos(out double lat, out double lon)
            {
                lat = Lat;
                lon = Lon;
            }


            public override string ToString()
            {
                // Commas become dots because the current culture may format decimals with a comma,
                // which would clash with the separator; such a culture would otherwise print
                // "51,8,6,6" instead of "51.8,6.6".
                return String.Format("{0},{1}", Lat.ToString().Replace(",", "."), Lon.ToString().Replace(",", "."));
            }
        }

        public struct UtmPos
        {
            public double X;
            public double Y;

            public UtmPos(double x, double y)
            {
                X = x;
                Y = y;
            }

            public void SetPos(double x, double y)
            {
                X = x;
                Y = y;
            }

            public void GetPos(out double x, out double y)
            {
                x = X;
                y = Y;
            }
        }
    }
}
