/*
 * Holds a building with its boundary surfaces, parts, installations and attributes, and restores
 * it from binary serialization through a shared BuildingWrapper passed as the StreamingContext.
 * During loading, the first DBuilding whose OnDeserializing callback runs is recorded as root.
 * Nested objects register their ids in the wrapper and subscribe to its after-deserialization
 * event. When the root finishes, it takes over the wrapper's polygons, ids and highest point,
 * fires that event once, and merges the boundary surfaces of every building part into its own
 * arrays. Otherwise, polygons are gathered on first access and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace MelnoNo.Shared.Semantic.Data
{
    /// <summary>
    /// Shared state for one deserialization run; every DProperty reads it from
    /// StreamingContext.Context, so one instance must be passed for the whole building graph.
    /// </summary>
    public class BuildingWrapper
    {
        internal SemanticBinaryVersion version;
        protected internal GeoVector3 offset { get; set; }
        protected internal decimal minimumDelta { get; set; }
        /// <summary>
        /// Set to the first DBuilding seen in preDeserialising; only that building performs the
        /// post-load steps.
        /// </summary>
        protected internal DBuilding rootBuilding { get; set; }

        protected internal List<IPolygon> polygons = new List<IPolygon>();
        protected internal GeoVector3 highestPoint;
        /// <summary>
        /// Filled by the DGml serialization constructor with each loaded object that has an id;
        /// adding the same id twice throws.
        /// </summary>
        protected internal Dictionary<string, IProperty> idList = new Dictionary<string, IProperty>();


        internal delegate void onDeserializedDelegate(BuildingWrapper info);
        internal event onDeserializedDelegate afterDesrialisation;

        internal void InvokeAfterDeserialisation(BuildingWrapper wr)
        {
            // Handlers run once and the event is then cleared, so a second call does nothing and
            // the wrapper no longer references the subscribers.
            if (afterDesrialisation != null)
            { afterDesrialisation(wr); }
            afterDesrialisation = null;
        }
             
        
    }
    [Serializable()]
    public class DBuilding : DGml, IBuilding
    {
        /// <summary>
        /// Id table that the root building takes over from the wrapper after loading; appearance
        /// lookups use it.
        /// </summary>
        Dictionary<string, IProperty> ids;
        internal GeoVector3 highestPoint;
        IPolygon[] polygons;
        IAppearance[] appearances;

        string[] function;
        string[] usage;
        string classT;
        SemanticBinaryVersion version;

        ILength height;

        string _yearOfConstruction;
        string _yearOfDemolition;

        IAdress adress;

        IProperty[] walls;
        IProperty[] ceilings;
        IProperty[] closures;
        IProperty[] grounds;
        IBuilding[] buildingParts;
        IProperty[] roofs;
        IProperty[] int_walls;
        IProperty[] floors;
        IOuterBuildingInstallation[] outerBuildingInstallations;

        string[] _aditionalElements;

        ISolid[] solids;
        IMultiSurface[] surfaces;

        RoofType roofType;
        ITerrainIntersection[] terrainIntersection;


        public string Version
        {
            get{
                // Turns the enum name into dotted form; for example, v0_9 gives "v0.9".
                return version.ToString().Replace("_",".");
            }
        }
        public IAppearance getAppereance(IGeometry geo)
        {
            // A geometry without an ID never gets an appearance; the lookup key is the ID with the
            // prefix "appereance_".
            if (geo.ID != null)
            {
                // ids is filled only after loading; a building created in code has none and gets
                // null.
                if (ids != null && ids.ContainsKey("appereance_" + geo.ID))
                { 
                        return (IAppearance)ids["appereance_" + geo.ID]; 
                }
            }
            return null;
        }

        
        #region serialize

        /// <summary>
        /// Each member is stored under a short key that the serialization constructor reads back,
        /// so a key renamed on one side breaks loading. version is v0_9 here, because
        /// preSerialisation sets it first.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("ver", (byte)version);
            info.AddValue("fun", function);
            info.AddValue("usa", usage);
            info.AddValue("cla", classT);
            info.AddValue("aD", adress);
            info.AddValue("aE", _aditionalElements);
            info.AddValue("sol", solids);
            info.AddValue("sur", surfaces);

            info.AddValue("wal", walls);
            info.AddValue("cei", ceilings);
            info.AddValue("clo", closures);
            info.AddValue("gro", grounds);
            info.AddValue("rof", roofs);
            info.AddValue("iwa", int_walls);
            info.AddValue("flo", floors);
            info.AddValue("obi", outerBuildingInstallations);
            // Roof type is stored as a short and read back with the same type before the cast to
            // the enum.
            info.AddValue("rft", (short)roofType);
            info.AddValue("tin", terrainIntersection);
            info.AddValue("yoc", _yearOfConstruction);
            info.AddValue("yod", _yearOfDemolition);


            info.AddValue("par", buildingParts);
            info.AddValue("hei", height);
            info.AddValue("sag", StoreysAboveGround);
            info.AddValue("sbg", StoreysBelowGround);
            
            info.AddValue("shb", StoreysHeightBelowGround);
            info.AddValue("sha", StoreysHeightAboveGround);

            info.AddValue("thm", Themes);
            info.AddValue("ape", appearances);

        }

        public DBuilding(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
                        
            version = (SemanticBinaryVersion)info.GetByte("ver");
            // The version goes into the shared wrapper before it is checked; a version above
            // Latest then stops loading with NotSupportedException.
            getContext(context).version = version;

            if ((byte)version > (byte)SemanticBinaryVersion.Latest)
            {
                throw new NotSupportedException("The Version of this Buildingfile is not known (" + version + ")");
            }
            // Values are fetched by key, so the order here need not match GetObjectData; every key
            // must be present, or SerializationInfo throws SerializationException.
            StoreysHeightAboveGround = (IStoreyHeigths)info.GetValue("sha", typeof(IStoreyHeigths));
            StoreysHeightBelowGround = (IStoreyHeigths)info.GetValue("shb",typeof(IStoreyHeigths ));
            appearances = (IAppearance[])info.GetValue("ape", typeof(IAppearance[]));

            height = (ILength)info.GetValue("hei", typeof(ILength));
            Themes = (string[])info.GetValue("thm",typeof(string[]));

            _yearOfConstruction = info.GetString("yoc");
            _yearOfDemolition = info.GetString("yod");

            adress = (IAdress)info.GetValue("aD", typeof(IAdress));

            _aditionalElements = (string[])info.GetValue("aE", typeof(string[]));

            solids = (ISolid[])info.GetValue("sol", typeof(ISolid[]));
            surfaces = (IMultiSurface[])info.GetValue("sur", typeof(IMultiSurface[]));

            walls = (IProperty[])info.GetValue("wal", typeof(IProperty[]));
            ceilings = (IProperty[])info.GetValue("cei",typeof(IProperty[]));
            closures = (IProperty[])info.GetValue("clo",typeof(IProperty[]));
            grounds = (IProperty[])info.GetValue("gro",typeof(IProperty[]));
            roofs = (IProperty[])info.GetValue("rof",typeof(IProperty[]));
            int_walls = (IProperty[])info.GetValue("iwa",typeof(IProperty[]));
            floors = (IProperty[])info.GetValue("flo",typeof(IProperty[]));
            outerBuildingInstallations = (IOuterBuildingInstallation[])info.GetValue("obi", typeof(IOuterBuildingInstallation[]));
            roofType = (RoofType)(short)info.GetValue("rft",typeof(short));
            terrainIntersection = (ITerrainIntersection[])info.GetValue("tin",typeof(ITerrainIntersection[]));

            buildingParts = (IBuilding[])info.GetValue("par", typeof(IBuilding[]));

            StoreysAboveGround = info.GetInt32("sag");
            StoreysBelowGround = info.GetInt32("sbg");
         
            function =(string[])info.GetValue("fun",typeof(string[]));
            usage = (string[])info.GetValue("usa", typeof(string[]));
            classT = info.GetString("cla");
                   
        }

        /// <summary>
        /// Runs before member values are restored; nested DBuilding parts find the root already set
        /// and leave it unchanged.
        /// </summary>
        [OnDeserializing]
        private void preDeserialising(StreamingContext context)
        {
            BuildingWrapper info = getContext(context);

            if(info.rootBuilding==null){
                info.rootBuilding = this;
            }
        }
        #region deserialize
        /// <summary>
        /// Returns a new array of a1 followed by the entries of a2 not already in a1; neither input may be null.
        /// </summary>
        private IProperty[] mergeArrays(IProperty[] a1, IProperty[] a2)
        {
            // Only a1 is checked for duplicates, so repeats inside a2 survive. Example: a1 = [A,B]
            // and a2 = [B,C,C] give rest = [C,C] and the result [A,B,C,C].
            IProperty[] rest = a2.Where(p => !a1.Contains(p)).ToArray();
            IProperty[] erg = new IProperty[a1.Length + rest.Length];
            Array.Copy(a1, erg, a1.Length);
            Array.Copy(rest, 0, erg, a1.Length, erg.Length - a1.Length);
            return erg;
        }


        [OnDeserialized]
        private void postDeserialisation(StreamingContext context)
        {

            BuildingWrapper info = getContext(context);

            // Building parts also reach this callback but skip it, so the takeover and merge
            // happen once, at the top level.
            if (info.rootBuilding == this)
            { 
                highestPoint= info.highestPoint;
                    

                    // Supplying the wrapper's polygons means the Polygons getter does not rebuild
                    // the list for the root.
                    polygons = info.polygons.ToArray(); ;

                    ids = info.idList;
                    

                    // Runs deferred work of nested objects, such as DLodXGeometry passing its
                    // LodType to its inner geometries, now that the whole graph is restored.
                    info.InvokeAfterDeserialisation(info);

                    DBuilding db; 

                // Each part must be a DBuilding, or the cast throws. A part's walls, ceilings,
                // closures, grounds, interior walls, floors and roofs are appended to this
                // building's arrays, skipping entries already present. Solids, surfaces and
                // installations are not merged.
                foreach (IBuilding ib in buildingParts)
                {
                    db = (DBuilding)ib;
                    walls = mergeArrays(walls, db.Walls);
                    ceilings = mergeArrays(ceilings, db.ceilings);
                    closures = mergeArrays(closures, db.closures);
                    grounds = mergeArrays(grounds, db.grounds);
                    int_walls = mergeArrays(int_walls, db.int_walls);
                    floors = mergeArrays(floors, db.floors);
                    roofs = mergeArrays(roofs, db.roofs);

                }
            }
        }
        #endregion

        [OnSerializing]
        private void preSerialisation(StreamingContext context)
        {
            // The written version is fixed, so saving a loaded building of another version stamps
            // it as v0_9.
            version = SemanticBinaryVersion.v0_9;
        }
        #endregion

        public int StoreysAboveGround{get;set;}
        public int StoreysBelowGround{get;set;}
        public IStoreyHeigths StoreysHeightBelowGround { get; set; }
        public IStoreyHeigths StoreysHeightAboveGround { get; set; }
        public string[] FunctionType
        {
            get{
                return function;
            }
            set
            {
                function = value;
            }
        }

        public Location GetHighestPoint()
        {
            // highestPoint is assigned only on the root building after loading; otherwise it holds
            // its default value.
            return new Location(highestPoint);
        }

        public string ClassType
        {
            get{
                return classT;
            }
            set{
                classT = value;
            }

        }

        public string[] Themes
        {
            get;
            set;
        }

        public IAppearance[] Appearance
        {
            get { return appearances;; }
            set { appearances = value; }
        }

        public string[] UsageType
        {
            get
            {
                return usage;
            }
            set{
                usage = value;
            }
        }

        /// <summary>
        /// Each entry must be an IMultiSurface, or the cast throws; the method then descends into
        /// that surface's Surfaces.
        /// </summary>
        private void addPolygons(Dictionary<IPolygon,IPolygon> polys,IProperty[] list){
            IMultiSurface ms;

            foreach (IProperty x in list)
            {
                ms = (IMultiSurface)x;

                addPolygons(polys, ms.Surfaces);        
            }

        }

        public IPolygon[] Polygons
        {
            get{

                // Built once on first access and cached, so later changes to the arrays or parts
                // do not show up while polygons stays set. Because the dictionary is keyed by the
                // polygon itself, duplicates are dropped by equality.
                if (polygons == null)
                {
                    Dictionary<IPolygon, IPolygon> polys = new Dictionary<IPolygon, IPolygon>();

                    // Parts' polygons come first, through their own Polygons getters, so nested
                    // parts are collected recursively.
                    foreach (IBuilding b in buildingParts)
                    {
                        foreach(IPolygon p in b.Polygons){
                            if (!polys.ContainsKey(p))
                            {
                                polys.Add(p, p);
                            }
                        }
                    

                    }
                    addPolygons(polys, walls);
                    addPolygons(polys, ceilings);
                    addPolygons(polys, closures);
                    addPolygons(polys, grounds);
                    // Only building parts that also implement IMultiSurface are handled here.
                    addPolygons(polys, buildingParts.OfType<IMultiSurface>().Cast<IProperty>().ToArray());
                    addPolygons(polys, roofs);
                    addPolygons(polys, int_walls);
                    addPolygons(polys, floors);

                    foreach (IOuterBuildingInstallation x in outerBuildingInstallations)
                    {
                        foreach (ILodXGeometry lgx in x.Geometries)
                        {
                            addPolygons(polys, lgx.Geometries);
                        }
                    }
                    foreach (ISolid ss in solids)
                    {
                        addPolygons(polys,ss.Surfaces);
                    }
                    foreach (IMultiSurface ms in surfaces)
                    {
                        addPolygons(polys,ms.Surfaces);
                    }
                
                    polygons = new IPolygon[polys.Count];

                    polys.Values.CopyTo(polygons, 0);

                }

                return polygons;
                
                
            }

        }
        public IBuilding[] BuildingParts
        {
            get{
                return buildingParts;
            }
            set
            {
                buildingParts = value;
            }
        }

        public ILength Height {
            get
            {
                return height;
            }
            set{
                height = value;
            }

        }

        public string YearOfConstruction
        {
            get
            {
                return _yearOfConstruction;
            }
            set
            {
                _yearOfConstruction = value;

            }
        }
        public string YearOfDemolition
        {
            get
            {
                return _yearOfDemolition;
            }
            set
            {
                _yearOfDemolition = value;

            }
        }
        public ITerrainIntersection[] TerrainIntersection
        {
            get
            {
                return terrainIntersection;
            }
            set{
                terrainIntersection = value;
            }
        }
        public RoofType RoofType
        {
            get{
                return roofType;
            }
            set
            {
                roofType = value;

            }

        }
        public IProperty[] InteriorWalls
        {
            get
            {
                return int_walls;
            }
            set
            {
                int_walls = value;
            }

        }
        public IProperty[] Floors
        {
            get
            {
                return floors;
            }
            set
            {
                floors = value;
            }

        }
        public IProperty[] Ceilings
        {
            get
            {
                return ceilings;
            }
            set
            {
                ceilings = value;
            }

        }
        public IProperty[] Grounds
        {
            get
            {
                return grounds;
            }
            set{
                grounds = value;
            }
        }
        public IProperty[] Roofs
        {
            get
            {
                return roofs;
            }
            set
            {
                roofs = value;
            }

        }
        public IProperty[] Closures
        {
            get
            {
                return closures;
            }
            set
            {
                closures = value;
            }

        }
        public IOuterBuildingInstallation[] OuterBuildingInstallations
        {
            get
            {
                return outerBuildingInstallations;
            }

            set
            {
                outerBuildingInstallations = value;
            }
        }
        public string[] AdditionalElements
        {
            get
            {
                return _aditionalElements;
            }

            set
            {
                _aditionalElements = value;
            }
        }

        public IProperty[] Walls
        {
            get{
                return walls;
            }
            set{

                walls = value;
            }

        }

        public IMultiSurface[] Surfaces
        {
            get
            {
                return surfaces;
            }
            set
            {
                surfaces = value;
            }
        }

        public ISolid[] Solids
        {
            get
            {
                return solids;
            }

            set
            {
                solids = value;
            }
        }

        public IAdress Adress
        {

            get
            {
                return adress;
            }
            set
            {
                adress = value;
            }

        }

        public DBuilding()
        {
            // All arrays start empty rather than null, so Polygons and the foreach loops can run
            // on a building created in code. Appearances, terrain intersections and themes stay
            // null.
            height = new DLength();

            solids = new ISolid[0];
            adress = new DAdress();
            walls = new IProperty[0];
            
            ceilings = new IProperty[0];
            closures = new IProperty[0];
            grounds = new IProperty[0];
            roofs = new IProperty[0];
            int_walls = new IProperty[0];
            floors = new IProperty[0]; ;

            surfaces = new IMultiSurface[0];

            outerBuildingInstallations = new IOuterBuildingInstallation[0];

            _aditionalElements = new String[0];

            buildingParts = new IBuilding[0];
            // Both storey counts start at int.MinValue and are serialized unchanged if never set.
            StoreysBelowGround = int.MinValue;
            StoreysAboveGround = int.MinValue;
        }

        

    }
}
