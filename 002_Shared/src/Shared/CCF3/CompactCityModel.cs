namespace Shared.CCF3
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Xml.Serialization;
    using Shared.Core;
    using Shared.Geo.Common;
    using Shared.Geo.Interfaces;
    using Shared.Geo.Utils;
    using SlimMath;

    /// <summary>
    ///   <para>Compact City Model 3.0. (CityServerDB <c>2015-07-22T10:04:26.9821101+01:00</c>)</para>
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melnono.de/2008/CompactCityModel")]
    [DesignerCategory("code")]
    [XmlRoot(Namespace = "http://www.melnono.de/2008/CompactCityModel", IsNullable = false)]
    public class CompactCityModel : ICompactCityModel
    {
        /// <summary>
        ///   <para>Maximum version of the CCM file format.</para>
        /// </summary>
        public const string CUR_HIGHEST_VERSION = "3.0";

        private static XmlSerializer ccmSer;

        /// <summary>
        ///   <para>CityModels SRID. This can be used for coordinates system transformation calculations to support real world geolocation.</para>
        /// </summary>
        public int SRID { get; set; }

        /// <summary>
        ///   <para>DEPRECATED and should be ignored.</para>
        /// </summary>
        public bool Encrypt { get; set; }

        /// <summary>
        ///   <para>Indicates to a client that semantics are required as they may not otherwise been loaded.</para>
        /// </summary>
        public bool RequestSemanticOnLoad { get; set; }

        /// <summary>
        ///   <para>Augmentation/Addon parameters specify parameters either for future use and/or specific to a given client. This allows functionality changes without having to break backwards compatibility able to the file format via introduction of new XML elements.</para>
        /// </summary>
        [XmlArrayItem("AddOn", IsNullable = true)]
        public List<string> Addons { get; set; }

        /// <summary>
        ///   <para>Bounding box of the city model.</para>
        /// </summary>
        public CompactCityModelBoundingBox BoundingBox { get; set; }

        /// <summary>
        ///   <para>Start location may specify a default position where a client desires to start the initial camera when the user has not specified where he wants to go to.</para>
        /// </summary>
        public CompactCityModelStartLocation StartLocation { get; set; }

        /// <summary>
        ///   <para>Transformation definition for the georeferenced CCMs.</para>
        /// </summary>
        public CompactCityModelModelTransformation ModelTransformation { get; set; }

        /// <summary>
        ///   <para>Geometry variant definitions.</para>
        /// </summary>
        [XmlArrayItem("Variant", IsNullable = true)]
        public CompactCityModelModelVariant GeometryVariants { get; set; }

        /// <summary>
        ///   <para>Definition of texture variants. Not available in this <see cref="CompactCityModel.Version"/>.</para>
        /// </summary>
        [XmlArrayItem("Variant", IsNullable = true)]
        public CompactCityModelModelVariant TerrainTextureVariants { get; set; }

        /// <summary>
        ///   <para>Indicates if this CCM contains texture data.</para>
        /// </summary>
        public bool HasTextures { get; set; }

        /// <summary>
        ///   <para>Indicates if this CCM contains PBR materials data.</para>
        /// </summary>
        public bool HasMaterials { get; set; }

        /// <summary>
        ///   <para>Spatial size of the sub-division grid used to in the CCM file. Defining how the SceneGraph is build. All blocks will have an edge length of this value on each axis. KDT represent the positions offset by <c>blockDim/2, blockDim/2, blockDim/2</c> compares to the GME.</para>
        /// </summary>
        public decimal BlockDimension { get; set; }

        /// <summary>
        ///   <para>Number of chunks per block.</para>
        /// </summary>
        public int TilesPerBlock { get; set; }

        /// <summary>
        ///   <para>Number of geometry blocks (tiles) per <see cref="TilesPerBlock"/> interval.</para>
        /// </summary>
        public int SegmentsPerBlock { get; set; }

        /// <summary>
        ///   <para>Geometry type definitions. May contain any group definition or classification information to guide the streaming client.</para>
        /// </summary>
        [XmlArrayItem("VariantType", IsNullable = true)]
        public VariantType[] VariantTypes { get; set; }

        /// <summary>
        ///   <para>A list of overlays the server is suggesting for a map like client application.</para>
        /// </summary>
        [XmlArrayItem("Name", IsNullable = true)]
        public List<string> OverlayLayers { get; set; }

        /// <summary>
        ///   <para>CCM hash information.</para>
        /// </summary>
        [XmlArrayItem("CCMHash", IsNullable = true)]
        public List<CCMHash> CCMHashes { get; set; }

        /// <summary>
        ///   <para>First L2 block level (DDT is fetched at L1).</para>
        /// </summary>
        [XmlArrayItem("Block", IsNullable = true)]
        public List<CompactCityModelBlock> Blocks { get; set; }

        /// <summary>
        ///   <para>Mapping between CCB/CCT and IDs (eg. DGML object classes) used for storage and evaluations purposes.</para>
        /// </summary>
        public CompactCityModelEntryList EntryList { get; set; }

        /// <summary>
        ///   <para>Version of the CCM file format.</para>
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        ///   <para>Universally unique identifier for a given CCM, version in packages of survey CCMs.</para>
        /// </summary>
        public string UUID { get; set; }

        /// <summary>
        ///   <para>CCM creator name.</para>
        /// </summary>
        public string Owner { get; set; }

        /// <summary>
        ///   <para>Dataserver (or client) CCM creation time (stored here as string for forward- and backward-compitable serialization). The format is: YYYY-MM-DD-hh-mm-ss-fffff (y,m,d,h[a-z],m,s,fffff)</para>
        /// </summary>
        public string ConversionDateTime { get; set; }

        /// <summary>
        ///   <para>CCM CityModel name field for future use.</para>
        /// </summary>
        public string CityModelName { get; set; }

        /// <summary>
        ///   <para>Descriptive information about the CityModel.</para>
        /// </summary>
        public string CityModelDescription { get; set; }

        /// <summary>
        ///   <para>Maximum block pointer for the <c>X</c> axis.</para>
        /// </summary>
        public int BlocksMaxX { get; set; }

        /// <summary>
        ///   <para>Minimum block pointer for the <c>X</c> axis.</para>
        /// </summary>
        public int BlocksMinX { get; set; }

        /// <summary>
        ///   <para>Maximum block pointer for the <c>Z</c> axis.</para>
        /// </summary>
        public int BlocksMaxZ { get; set; }

        /// <summary>
        ///   <para>Minimum block pointer for the <c>Z</c> axis.</para>
        /// </summary>
        public int BlocksMinZ { get; set; }

        /// <summary>
        ///   <para>Indicates whether this object contains <see cref="CCMHash"/> or not.</para>
        /// </summary>
        /// <returns>
        ///   <para>Return <see langword="true"/> if <see cref="CompactCityModel.CCMHashes"/> is not <see langword="null"/> and not empty.</para>
        /// </returns>
        public bool HasCCMHeaps()
        {
            return this.CCMHashes != null && this.CCMHashes.Count > 0;
        }

        /// <summary>
        ///   <para>Enumerates the <see cref="CompactCityModel.CCMHashes"/> of this <see cref="CompactCityModel"/>.</para>
        /// </summary>
        /// <returns>
        ///   <para>Return and <see cref="IEnumerable{T}"/> of <see cref="ICCMHash"/>.</para>
        /// </returns>
        public IEnumerable<ICCMHash> GetCCMHeaps()
        {
            // Throws when CCMHashes is null, so call HasCCMHeaps first. The result is a new list,
            // so adding to or removing from it leaves CCMHashes unchanged. The items themselves
            // are shared.
            var retVal = new List<ICCMHash>(this.CCMHashes.Count);
            foreach (CCMHash item in this.CCMHashes)
            {
                retVal.Add(item);
            }

            return retVal;
        }

        /// <summary>
        ///   <para>Checks if this <see cref="CompactCityModel"/> define a <see cref="CompactCityModel.StartLocation"/>.</para>
        /// </summary>
        /// <returns>
        ///   <para>Return <see langword="true"/> if <see cref="CompactCityModel.StartLocation"/> is not <see langword="null"/>.</para>
        /// </returns>
        public bool HasStartLocation()
        {
            return this.StartLocation != null;
        }

        /// <summary>
        ///   <para>Returns the <see cref="CompactCityModel.StartLocation"/>.</para>
        /// </summary>
        /// <returns>
        ///   <para>Return <see cref="Location"/> of the <see cref="CompactCityModelStartLocation.Position"/>.</para>
        /// </returns>
        public Location GetStartPosition()
        {
            Location result;
            float x = 0, y = 0, z = 0;
            decimal dx = 0, dy = 0, dz = 0;
            // A missing type or "float" yields a float Vector3. Any other type string is parsed as
            // decimals into a GeoVector3. Throws when StartLocation is null, so check
            // HasStartLocation first.
            if (this.StartLocation.type == null || this.StartLocation.type == "float")
            {
                CoreTools.GetFloats(this.StartLocation.Position, ref x, ref y, ref z);
                result = new Location(new Vector3(x, y, z));
            }
            else
            {
                CoreTools.GetDecimals(this.StartLocation.Position, ref dx, ref dy, ref dz);
                result = new Location(new GeoVector3(dx, dy, dz));
            }

            return result;
        }

        /// <summary>
        ///   <para>Retrieves <see cref="CompactCityModel.StartLocation"/> direction as <see cref="Vector3"/>.</para>
        /// </summary>
        /// <returns>
        ///   <para>Returns the direction as a normalized <see cref="Vector3"/>.</para>
        ///   <para>If no direction or an invalid direction was specified, the default direction of the view of southwest is returned.</para>
        /// </returns>
        public Vector3 GetStartDirection()
        {
            float x = 0, y = 0, z = 0;

            // Any failure, including a null StartLocation or an unparsable Direction, falls
            // through to the default direction below.
            try
            {
                CoreTools.GetFloats(this.StartLocation.Direction, ref x, ref y, ref z);
                var dir = new Vector3(x, y, z);
                dir.Normalize();
                return dir;
            }
            catch
            {
            }

            // Default direction into southwest.
            return new Vector3(0, 0, 1);
        }

        /// <summary>
        ///   <para>Retrieves the <see cref="CompactCityModel.StartLocation"/> direction as <see langword="string"/>.</para>
        /// </summary>
        /// <returns>
        ///   <para>Returns the direction as <see langword="string"/>. May be <see langword="null"/>.</para>
        /// </returns>
        public string GetStartDirectionString()
        {
            // Throws when StartLocation is null.
            return this.StartLocation.Direction;
        }

        /// <summary>
        ///   <para>Returns all available <see cref="CompactCityModel.OverlayLayers"/>.</para>
        /// </summary>
        /// <returns>
        ///   <para>Return <see cref="List{String}"/> of overlay layer names. May be <see langword="null"/>.</para>
        /// </returns>
        public List<string> GetOverlays()
        {
            return this.OverlayLayers;
        }

        /// <summary>
        ///   <para>Gets an <see cref="XmlSerializer"/> initialized with <see cref="CompactCityModelSerializer"/>.</para>
        /// </summary>
        /// <returns>
        ///   <para>Returns an <see cref="XmlSerializer"/> initialized with <see cref="CompactCityModelSerializer"/>.</para>
        /// </returns>
        public static XmlSerializer GetSerializer()
        {
            // Created on first use and then reused for every call. The check and assignment are
            // not synchronized, so concurrent first calls may each build a serializer.
            if (ccmSer == null)
            {
                ccmSer = new CompactCityModelSerializer();
            }

            return ccmSer;
        }

        /// <summary>
        ///   <para>Deserialize an instance of <see cref="CompactCityModel"/> from the specified <see cref="Stream"/>.</para>
        /// </summary>
        /// <param name="s">
        ///   <para>The <see cref="Stream"/> containing the serialized <see cref="CompactCityModel"/> XML data.</para>
        /// </param>
        /// <param name="bIsSourceCompressed">
        ///   <para>Indicates whether the source files are compressed.</para>
        /// </param>
        /// <param name="bIgnoreHash">
        ///   <para>Set to <see langword="true"/> if entry file names were changed and their hash values no longer apply.</para>
        /// </param>
        /// <returns>
        ///   <para>The <see cref="CompactCityModel"/> object that is being deserialized.</para>
        /// </returns>
        public static CompactCityModel GetInstance(Stream s, bool bIsSourceCompressed, out bool bIgnoreHash)
        {
            // Malformed XML makes Deserialize throw InvalidOperationException. A different root
            // type would fail this cast.
            var retVal = (CompactCityModel)GetSerializer().Deserialize(s);

            // The out parameter must be assigned before returning. It stays false when no entry
            // was renamed or there is no EntryList.
            bIgnoreHash = false;
            if (retVal != null && retVal.EntryList != null)
            {
                // ZCPList and ZCTList are checked separately because either may be absent from the
                // XML.
                if (retVal.EntryList.ZCPList != null)
                {
                    foreach (CompactCityModelEntry item in retVal.EntryList.ZCPList)
                    {
                        string nFilename = GetSourceFilename(item.name, bIsSourceCompressed);
                        if (nFilename != item.name)
                        {
                            // There is a compression mismatch. Change filenames and ignore hash values. Since the hash values are for different files.
                            item.name = nFilename;
                            // The stored size described the file under its old name, so it is
                            // reset to 0 rather than kept for a different file.
                            item.size = 0;
                            // Any single renamed entry makes the hash values unusable for the
                            // whole model, so the flag is never reset to false within the loops.
                            bIgnoreHash = true;
                        }
                    }
                }

                if (retVal.EntryList.ZCTList != null)
                {
                    foreach (CompactCityModelEntry item in retVal.EntryList.ZCTList)
                    {
                        string nFilename = GetSourceFilename(item.name, bIsSourceCompressed);
                        if (nFilename != item.name)
                        {
                            // There is a compression mismatch. Change filenames and ignore hash values. Since the hash values are for different files.
                            item.name = nFilename;
                            item.size = 0;
                            bIgnoreHash = true;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Maps an entry file name onto the compression of the source. A null name throws
        /// NullReferenceException.
        /// </summary>
        public static string GetSourceFilename(string strFilename, bool bIsSourceCompressed)
        {
            if (!bIsSourceCompressed)
            {
                // Uncompressed source: "a.ccb.gz" becomes "a.ccb". Names without ".ccb.gz" come
                // back unchanged, so the caller's comparison reports no mismatch.
                return strFilename.Replace(".ccb.gz", ".ccb");
            }

            // Strip any ".ccb.gz" first so the second Replace cannot produce ".ccb.gz.gz". For
            // example, "a.ccb.gz" becomes "a.ccb" and then "a.ccb.gz", and "a.ccb" becomes
            // "a.ccb.gz". Every occurrence in the name is rewritten, not just the suffix.
            return strFilename.Replace(".ccb.gz", ".ccb").Replace(".ccb", ".ccb.gz");
        }

        /// <summary>
        ///   <para>Creates a new object that is a copy of the current instance.</para>
        /// </summary>
        /// <returns>
        ///   <para>A new object that is a copy of this instance.</para>
        /// </returns>
        public CompactCityModel Clone()
        {
            // MemberwiseClone copies value fields and shares references. Strings are immutable,
            // but VariantTypes and OverlayLayers stay shared with this instance.
            var retVal = (CompactCityModel)this.MemberwiseClone();

            if (retVal.Addons != null)
            {
                // A new list, so adding an addon to the clone does not change the original.
                retVal.Addons = new List<string>(retVal.Addons);
            }

            if (retVal.BoundingBox != null)
            {
                retVal.BoundingBox = retVal.BoundingBox.Clone();
            }

            if (retVal.ModelTransformation != null)
            {
                retVal.ModelTransformation = retVal.ModelTransformation.Clone();
            }

            if (retVal.GeometryVariants != null)
            {
                retVal.GeometryVariants = retVal.GeometryVariants.Clone();
            }

            if (retVal.TerrainTextureVariants != null)
            {
                retVal.TerrainTextureVariants = retVal.TerrainTextureVariants.Clone();
            }

            if (retVal.StartLocation != null)
            {
                retVal.StartLocation = retVal.StartLocation.Clone();
            }

            // The clone carries no hashes, blocks or entries, so HasCCMHeaps returns false on it.
            retVal.CCMHashes = null;
            retVal.Blocks = null;
            retVal.EntryList = null;
            return retVal;
        }
    }
}
