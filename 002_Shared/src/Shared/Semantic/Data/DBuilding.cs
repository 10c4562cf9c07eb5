/*
 * Holds the semantic data of a building and moves it through name-keyed SerializationInfo
 * serialisation. Before serialising, the format version is set, and GetObjectData then writes each
 * field under a fixed key that the deserialising constructor reads back. During deserialisation, a
 * BuildingWrapper shared through the streaming context links the objects. The first building to
 * start becomes the root. When the root finishes, it takes the highest point, polygons and id map
 * gathered in the wrapper, runs the wrapper's after-deserialisation step and merges its parts'
 * boundary surfaces into its own arrays. Otherwise Polygons is built lazily from all surface
 * arrays and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Web;
using Shared.Classes;
using GeoVector3 = MelnoNo.Shared.GeoVector3;
using DLength = MelnoNo.Shared.Semantic.Data.DLength;
using DAdress = MelnoNo.Shared.Semantic.Data.DAdress;

namespace Shared.Semantic.Data
{
    /// <summary>
    /// Represents the the Building object semantically .
    /// </summary>
    [Serializable]
    public class DBuilding : DGml, IBuilding
    {
        /// <summary>
        /// Filled only on the root building after deserialisation, copied from the wrapper;
        /// GetHighestPoint wraps it in a new Location.
        /// </summary>
        internal GeoVector3 highestPoint;
        /// <summary>
        /// Set to v0_9 just before serialising and read back from the "version" entry; the Version
        /// property formats it for display.
        /// </summary>
        private SemanticBinaryVersion version;
        /// <summary>
        /// The version of the default serialization flags.
        /// </summary>
        public string Version
        {
            // Turns the enum name into a dotted number: v0_9 loses its "v" and its "_" becomes
            // ".", giving "0.9".
            get { return version.ToString().Replace("v","").Replace("_","."); }
        }
        /// <summary>
        /// Entries are found by name, not by order, so every key read here must match the one
        /// written in GetObjectData exactly, spelling included, as with "appereances".
        /// </summary>
        public DBuilding(SerializationInfo info, StreamingContext context) : base(info,context)
        {
            version = (SemanticBinaryVersion)info.GetByte("version");
            
            // The version is recorded on the wrapper shared through the streaming context before
            // the check, so the wrapper holds it even when the next line throws.
            getContext(context).version = version;
            // A version whose numeric value is above 1 stops deserialisation of this building
            // here, before any other field is read.
            if (((int)version) > 1) throw new NotSupportedException("Deserialising is not supported for version: " + version);
            
            StoreysHeightAboveGround = (IStoreyHeigths)info.GetValue("storeysHeightAboveGround", typeof(IStoreyHeigths));
            StoreysHeightBelowGround = (IStoreyHeigths)info.GetValue("storeysHeightBelowGround", typeof(IStoreyHeigths));
            appearances = (IAppearance[])info.GetValue("appereances", typeof(IAppearance[]));
            height = (ILength)info.GetValue("height", typeof(ILength));
            Themes = (string[])info.GetValue("themes", typeof(string[]));
            _yearOfConstruction = info.GetString("_yearOfConstruction");
            _yearOfDemolition = info.GetString("_yearOfDemolition");
            adress = (IAdress)info.GetValue("adress", typeof(IAdress));
            _aditionalElements = (string[])info.GetValue("_aditionalElements", typeof(string[]));
            solids = (ISolid[])info.GetValue("solids", typeof(ISolid[]));
            surfaces = (IMultiSurface[])info.GetValue("surfaces", typeof(IMultiSurface[]));
            walls = (IProperty[])info.GetValue("walls", typeof(IProperty[]));
            ceilings = (IProperty[])info.GetValue("ceilings", typeof(IProperty[]));
            closures = (IProperty[])info.GetValue("closures", typeof(IProperty[]));
            grounds = (IProperty[])info.GetValue("grounds", typeof(IProperty[]));
            roofs = (IProperty[])info.GetValue("roofs", typeof(IProperty[]));
            int_walls = (IProperty[])info.GetValue("int_walls", typeof(IProperty[]));
            floors = (IProperty[])info.GetValue("floors", typeof(IProperty[]));
            outerBuildingInstallations = (IOuterBuildingInstallation[])info.GetValue("outerBuildingInstallations", typeof(IOuterBuildingInstallation[]));
            // Stored as a boxed Int16, so it is unboxed to short first and only then cast to
            // RoofType.
            roofType = (RoofType)(short)info.GetValue("roofType", typeof(Int16));
            terrainIntersection = (ITerrainIntersection[])info.GetValue("terrainIntersection", typeof(ITerrainIntersection[]));
            // Parts are read as IBuilding; postDeserialisation on the root later casts each one to
            // DBuilding.
            buildingParts = (IBuilding[])info.GetValue("buildingParts",typeof(IBuilding[]));
            StoreysAboveGround = info.GetInt32("storeysAboveGround");
            StoreysBelowGround = info.GetInt32("storeysBelowGround");
            function = (String[])info.GetValue("function", typeof(String[]));
            usage = (String[])info.GetValue("usage", typeof(String[]));
            classT = info.GetString("classT");
        }
        /// <summary>
        /// Returns an the apereance of a geometrie.
        /// </summary>
        /// <param name="geo">The geomtrie of whom the apereance apears.</param>
        /// <returns></returns>
        public IAppearance getAppereance(IGeometry geo)
        {
            //it is possible that there are no appereances attached.
            if (geo.ID == null) return null;
            // Values are stored as IProperty and cast to IAppearance; a geometry with ID "a1" is
            // looked up under the key "#a1", and a missing key gives null.
            if (ids != null && ids.ContainsKey("#" + geo.ID)) return (IAppearance)ids["#" + geo.ID];
            return null;
        }

        /// <summary>
        /// This is filled only on the root building after deserialisation. On a building built in
        /// code it stays null, and getAppereance then returns null.
        /// </summary>
        private Dictionary<string, IProperty> ids;

        /// <summary>
        /// Runs before GetObjectData, so the version written out is v0_9 whatever version was read
        /// in.
        /// </summary>
        [OnSerializing]
        private void preSerialisation(StreamingContext context)
        {
            version = SemanticBinaryVersion.v0_9;
        }
        /// <summary>
        /// Adds all of the needed data to the serialising proccess.
        /// </summary>
        /// <param name="info">The store for all of the data.</param>
        /// <param name="context">Some unused data.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base class entries go first; the keys below are the ones the deserialising
            // constructor reads.
            base.GetObjectData(info, context);
            info.AddValue("version", (byte)version);
            info.AddValue("function", function);
            info.AddValue("usage", usage);
            info.AddValue("classT", classT);
            info.AddValue("adress", adress);
            info.AddValue("_aditionalElements", _aditionalElements);
            info.AddValue("solids", solids);
            info.AddValue("surfaces", surfaces);
            info.AddValue("walls", walls);
            info.AddValue("ceilings", ceilings);
            info.AddValue("closures", closures);
            info.AddValue("grounds", grounds);
            info.AddValue("roofs", roofs);
            info.AddValue("int_walls", int_walls);
            info.AddValue("floors", floors);
            info.AddValue("outerBuildingInstallations", outerBuildingInstallations);
            // Written as Int16 to match the unboxing to short in the constructor.
            info.AddValue("roofType", (Int16)roofType);
            info.AddValue("terrainIntersection", terrainIntersection);
            info.AddValue("_yearOfConstruction", _yearOfConstruction);
            info.AddValue("_yearOfDemolition", _yearOfDemolition);
            info.AddValue("buildingParts", buildingParts);
            info.AddValue("height", height);
            info.AddValue("storeysAboveGround", StoreysAboveGround);
            info.AddValue("storeysBelowGround", StoreysBelowGround);
            info.AddValue("storeysHeightBelowGround", StoreysHeightBelowGround);
            info.AddValue("storeysHeightAboveGround", StoreysHeightAboveGround);
            info.AddValue("themes", Themes);
            // highestPoint, polygons and ids are not written; the root rebuilds them from the
            // wrapper after deserialisation, while parts leave them unset and compute polygons
            // lazily.
            info.AddValue("appereances", appearances);
        }

        /// <summary>
        /// Every building in one deserialisation shares the same wrapper. Only the first to arrive
        /// while the root slot is empty claims it; later ones, such as building parts, leave it
        /// unchanged and skip the root-only work in postDeserialisation.
        /// </summary>
        [OnDeserializing]
        private void preDeserialising(StreamingContext context)
        {
            BuildingWrapper wrapper =  getContext(context);
            if (wrapper.rootBuilding == null)
            {
                wrapper.rootBuilding = this;
            }
        }
        /// <summary>
        /// Both arrays must be non-null. The result holds a1 followed by the entries of a2 not
        /// already in a1, so lengths 2 and 3 with none shared give 5.
        /// </summary>
        private IProperty[] mergeArrays(IProperty[] a1, IProperty[] a2)
        {
            // Duplicates inside a2 survive: a1 [w1] and a2 [w1, w2, w2] give [w1, w2, w2].
            // Contains compares with the elements' default equality.
            a2 = a2.Where(p => !a1.Contains(p)).ToArray();
            IProperty[] result = new IProperty[a1.Length + a2.Length];
            Array.Copy(a1, result, a1.Length);
            // Copies exactly a2.Length items, placed directly after the block copied from a1.
            Array.Copy(a2, 0, result, a1.Length, result.Length - a1.Length);
            return result;
        }
        [OnDeserialized]
        private void postDeserialisation(StreamingContext context)
        {
            BuildingWrapper wrapper = getContext(context);
            // Runs for the root only, and so only once per deserialised graph.
            if(wrapper.rootBuilding == this)
            {
                highestPoint = wrapper.highestPoint;
                // Copies the wrapper's polygon list into the cache, so the Polygons getter returns
                // it as is and never rebuilds it for the root.
                polygons = wrapper.polygons.ToArray();
                ids = wrapper.idList;
                // Runs after the root has taken its highest point, polygons and ids, and before
                // the parts' surfaces are merged.
                wrapper.InvokeAfterDeserialisation(wrapper);
                // Each part must be a DBuilding with non-null surface arrays, as mergeArrays
                // requires. With parts P1 then P2, the root's walls become its own, then P1's not
                // yet present, then P2's not yet present. The polygon cache copied above is not
                // touched by this merge.
                foreach (DBuilding d in this.buildingParts)
                {
                    this.walls = mergeArrays(this.walls, d.Walls);
                    this.ceilings = mergeArrays(this.ceilings,d.ceilings);
                    this.closures = mergeArrays(this.closures, d.closures);
                    this.grounds = mergeArrays(this.grounds, d.grounds);
                    this.int_walls = mergeArrays(this.int_walls, d.int_walls);
                    this.floors = mergeArrays(this.floors, d.floors);
                    this.roofs = mergeArrays(this.roofs, d.roofs);
                }
            }
        }
        #region BuildingProperties
        private int storeysAboveGround;

        /// <summary>
        /// Starts at Int32.MinValue in the parameterless constructor, not 0.
        /// </summary>
        public int StoreysAboveGround
        {
            get { return storeysAboveGround; }
            set { storeysAboveGround = value; }
        }
        private int storeysBelowGround;

        public int StoreysBelowGround
        {
            get { return storeysBelowGround; }
            set { storeysBelowGround = value; }
        }
        private string[] themes;

        public string[] Themes
        {
            get { return themes; }
            set { themes = value; }
        }
        private IAppearance[] appearances;

        /// <summary>
        /// Stored under the "appereances" key; null unless assigned or deserialised.
        /// </summary>
        public IAppearance[] Appearance {
            get { return appearances; }
            set { appearances = value; }
        }

        private IStoreyHeigths storeysHeightBelowGround;

        public IStoreyHeigths StoreysHeightBelowGround
        {
            get { return storeysHeightBelowGround; }
            set { storeysHeightBelowGround = value; }
        }
        private IStoreyHeigths storeysHeightAboveGround;

        public IStoreyHeigths StoreysHeightAboveGround
        {
            get { return storeysHeightAboveGround; }
            set { storeysHeightAboveGround = value; }
        }
        private String[] function;

        public String[] FunctionType
        {
            get { return function; }
            set { function = value; }
        }

        /// <summary>
        /// Gets the highest point of the Building.
        /// </summary>
        /// <returns>The highest point.</returns>
        public Location GetHighestPoint()
        {
            // Wraps highestPoint; on a building that was not the deserialisation root, the field
            // keeps its default value.
            return new Location(highestPoint);
        }
        private string classT;

        public string ClassType
        {
            get { return classT; }
            set { classT = value; }
        }
        private string[] usage;

        public string[] UsageType
        {
            get { return usage; }
            set { usage = value; }
        }


        /// <summary>
        /// Cache behind Polygons: null until first built, or set from the wrapper on the root after
        /// deserialisation.
        /// </summary>
        private IPolygon[] polygons;

        /// <summary>
        /// Gets the polygons of the Building.
        /// </summary>
        public IPolygon[] Polygons
        {
            get
            {
                // Once filled, the cache is returned, so later changes to walls, roofs, parts or
                // the other arrays do not show up here.
                if (polygons != null) return polygons;
                // Keyed by the polygon itself, so a polygon that appears in several arrays or
                // parts is kept once.
                Dictionary<IPolygon, IPolygon> list = new Dictionary<IPolygon, IPolygon>();
                // Each part builds and caches its own polygons through this same getter before the
                // building's own arrays are scanned.
                foreach (IPolygon x in this.buildingParts.SelectMany(item => item.Polygons))
                {
                    if (!list.ContainsKey(x)) list.Add(x, x);
                }
                addPolygons(list, walls);
                addPolygons(list, ceilings);
                addPolygons(list, closures);
                addPolygons(list, grounds);
                // Only parts that are also an IMultiSurface are passed here, so the loop's cast
                // holds.
                addPolygons(list, buildingParts.Where(p => p is IMultiSurface).ToArray());
                addPolygons(list, roofs);
                addPolygons(list, int_walls);
                addPolygons(list, floors);
                foreach (IOuterBuildingInstallation x in outerBuildingInstallations)
                {
                    // Every geometry of every LoD entry of every outer installation contributes
                    // its polygons.
                    foreach (ILodXGeometry y in x.Geometries)
                    {
                        addPolygons(list, y.Geometries);
                    }
                }
                // Solids and standalone multi-surfaces are included too; these arrays, like all
                // the others above, must be non-null, which the parameterless constructor
                // provides.
                foreach (ISolid x in solids)
                {
                    addPolygons(list, x.Surfaces);
                }
                foreach (IMultiSurface x in surfaces)
                {
                    addPolygons(list, x.Surfaces);
                }
                // Sized from the dictionary, so it holds each distinct polygon once.
                polygons = new IPolygon[list.Count];
                list.Values.CopyTo(polygons, 0);
                // Reads the property again, which now returns the cache just filled.
                return Polygons;
            }
        }
    
        /// <summary>
        /// Each entry of list is cast to IMultiSurface in the loop, and its surfaces are handed on
        /// to addPolygons.
        /// </summary>
        private void addPolygons(Dictionary<IPolygon, IPolygon> polys, IProperty[] list)
        {
            foreach (IMultiSurface x in list)
            {
                addPolygons(polys, x.Surfaces);
            }
        }

        /// <summary>
        /// Sub-buildings: their polygons go into this building's Polygons, and on a deserialised
        /// root their boundary surfaces are merged into its own arrays.
        /// </summary>
        private IBuilding[] buildingParts;
        public IBuilding[] BuildingParts
        {
            get { return buildingParts; }
            set { buildingParts = value; }
        }
        private ILength height;
        public ILength Height
        {
            get { return height; }
            set { height = value; }
        }
        private string _yearOfConstruction;
        public string YearOfConstruction
        {
            get { return _yearOfConstruction; }
            set { _yearOfConstruction = value; }
        }
        private string _yearOfDemolition;
        public string YearOfDemolition
        {
            get { return _yearOfDemolition; }
            set { _yearOfDemolition = value; }
        }
        private ITerrainIntersection[] terrainIntersection;
        public ITerrainIntersection[] TerrainIntersection
        {
            get { return terrainIntersection; }
            set { terrainIntersection = value; }
        }
        private RoofType roofType;
        public RoofType RoofType
        {
            get { return roofType; }
            set { roofType = value; }
        }
        /// <summary>
        /// Merged with each part's interior walls on the deserialised root.
        /// </summary>
        private IProperty[] int_walls;
        public IProperty[] InteriorWalls
        {
            get { return int_walls; }
            set { int_walls = value; }
        }
        private IProperty[] floors;
        public IProperty[] Floors
        {
            get { return floors; }
            set { floors = value; }
        }
        private IProperty[] ceilings;
        public IProperty[] Ceilings
        {
            get { return ceilings; }
            set { ceilings = value; }
        }
        private IProperty[] grounds;
        public IProperty[] Grounds
        {
            get { return grounds; }
            set { grounds = value; }
        }
        private IProperty[] roofs;
        public IProperty[] Roofs
        {
            get { return roofs; }
            set { roofs = value; }
        }
        private IProperty[] closures;
        public IProperty[] Closures
        {
            get { return closures; }
            set { closures = value; }
        }
        private IOuterBuildingInstallation[] outerBuildingInstallations;
        public IOuterBuildingInstallation[] OuterBuildingInstallations
        {
            get { return outerBuildingInstallations; }
            set { outerBuildingInstallations = value; }
        }
        /// <summary>
        /// Stored under the "_aditionalElements" key.
        /// </summary>
        private string[] _aditionalElements;
        public string[] AdditionalElements
        {
            get { return _aditionalElements; }
            set { _aditionalElements = value; }
        }
        private IProperty[] walls;
        public IProperty[] Walls
        {
            get { return walls; }
            set { walls = value; }
        }
        private IMultiSurface[] surfaces;
        public IMultiSurface[] Surfaces
        {
            get { return surfaces; }
            set { surfaces = value; }
        }
        private ISolid[] solids;
        public ISolid[] Solids
        {
            get { return solids; }
            set { solids = value; }
        }
        private IAdress adress;
        public IAdress Adress
        {
            get { return adress; }
            set { adress = value; }
        }
        /// <summary>
        /// Basic constructory, implements defaults.
        /// </summary>
        public DBuilding()
        {
            // Every array that Polygons and the root merge loop over starts empty rather than
            // null, so a fresh building yields an empty polygon array.
            height = new DLength();
            solids = new ISolid[0];
            adress = new DAdress();
            walls = new IProperty[0];
            ceilings = new IProperty[0];
            closures = new IProperty[0];
            grounds = new IProperty[0];
            roofs = new IProperty[0];
            int_walls = new IProperty[0];
            floors = new IProperty[0];
            surfaces = new IMultiSurface[0];
            outerBuildingInstallations = new IOuterBuildingInstallation[0];
            _aditionalElements = new String[0];
            buildingParts = new IBuilding[0];
            // Both storey counts start at Int32.MinValue. Themes, appearances, storey heights,
            // terrain intersection, function, usage and class type stay null until set.
            StoreysBelowGround = Int32.MinValue;
            StoreysAboveGround = Int32.MinValue;
        }
        #endregion
    }
}
