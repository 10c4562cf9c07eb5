/*
 * Turns parsed city-model objects into database geometry: explicit surface groups, one shared
 * terrain TIN and implicit instances grouped by prototype. The constructor checks that the chosen
 * explicit/implicit conversion modes fit the configured target sets. AddCityObjects and
 * AddSurfaceDataMember collect input, possibly from several files. PrepareInputSourceData then
 * does all the work in one run. It registers every surface by ID, flattens groups, walks each
 * object's LODs from the highest down to build groups, attaches textures and materials, and
 * finally moves selected types into implicit prototypes. Results are read from AllData, AllTIN,
 * AllImplicit and dicCompositeSurfacesIDs, and problems are reported in m_Warnings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using MelnoNo.Shared;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;

using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Data.Components;
using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Exceptions;
using MELLAZO.LorvaTo.Import.GeometryClasses;

using MELLAZO.LorvaTo.Interfaces.Import;
using Matrix = MELLAZO.LorvaTo.Tools.Matrix;
using log4net;


namespace MELLAZO.GMLReading
{
    /// <summary>
    /// converts all elements of a MelnoNo structure (as provided by the GMLReader class) into geometry groups. all xlinks are dereferenced and geometries are added once only
    /// </summary>
    public class MelnoNo2DBGeom
    {
        /// <summary>
        /// Logger shared by all instances; used when an object fails while its surfaces are being
        /// registered.
        /// </summary>
        protected static ILog log = LogManager.GetLogger(typeof(MelnoNo2DBGeom));

        /// <summary>
        /// Options that decide which surface kinds are used, which appearance theme applies,
        /// whether all LODs are kept and which explicit/implicit conversions are done.
        /// </summary>
        protected MelnoNoImportOptions m_Options;

        /// <summary>
        /// Work queue of objects still to convert. PrepareInputSourceData appends group members to
        /// it, consumes it from the front and leaves it empty.
        /// </summary>
        protected readonly List<GMLParser.CityObjectMember> m_CityObjects;

        /// <summary>
        /// The "B" pair holds surfaces from bounded-by parts, their openings and model prototypes.
        /// One dictionary is keyed by surface ID, the other by xlink href exactly as written, so
        /// the href may still start with '#'.
        /// </summary>
        protected Dictionary<string, GMLParser.SurfaceMember> m_dicBSurfacesByID = new Dictionary<string, GMLParser.SurfaceMember>();
        protected Dictionary<string, GMLParser.SurfaceMember> m_dicBXlinkSurfaces = new Dictionary<string, GMLParser.SurfaceMember>();
        /// <summary>
        /// The "NB" pair holds surfaces from an object's own LOD geometry. Xlink resolution looks
        /// in the NB dictionary before the B dictionary.
        /// </summary>
        protected Dictionary<string, GMLParser.SurfaceMember> m_dicNBSurfacesByID = new Dictionary<string, GMLParser.SurfaceMember>();
        protected Dictionary<string, GMLParser.SurfaceMember> m_dicNBXlinkSurfaces = new Dictionary<string, GMLParser.SurfaceMember>();

        /// <summary>
        /// Source model. It is used to find implicit prototypes, to count appearance themes and to
        /// resolve implicit-geometry xlinks.
        /// </summary>
        protected readonly GMLParser.CityModel m_Model;

        /// <summary>
        /// Passed unchanged as the description whenever a prototype is registered with the implicit
        /// geometry pool.
        /// </summary>
        public string ImportDescriptionHint { get; set; }


        #region Ausgabe

      
      
        /// <summary>
        /// All Buildings and generic Model as Groups
        /// </summary>
        public List<GeomGroup> AllData {
            // Stays null until the first non-empty group is produced, so callers must handle null
            // when nothing was converted.
            get { return m_AllData; }
        }

        private List<GeomGroup> m_AllData;

        /// <summary>
        /// All terrain data as triangles
        /// </summary>

        protected GeomTinPart m_AllTIN=null;
        /// <summary>
        /// Null unless a relief feature contributed triangles. The setter lets a caller supply or
        /// replace the terrain part.
        /// </summary>
        public GeomTinPart AllTIN { get { return m_AllTIN; } 
            set { m_AllTIN = value; } }

        /// <summary>
        /// Implicit instances, grouped by their prototype.
        /// </summary>

        protected Dictionary<IPrototype, List<GeomImplicitInstance>> m_AllImplicit = null; 
        public Dictionary<IPrototype, List<GeomImplicitInstance>> AllImplicit
        {
            // Null until the first implicit instance is recorded, either in ProcessImplicits or in
            // PostProcessing.
            get { return m_AllImplicit; }
        }
        #endregion

        /// <summary>
        /// Single place through which warnings are appended.
        /// </summary>
        private static void AddWarning(List<Warning> list, Warning w)
        {
            list.Add(w);
        }

        /// <summary>
        /// Never null after construction, because the constructor substitutes a
        /// NullImplicitGeometryPool when none is given.
        /// </summary>
        protected readonly LorvaTo.Interfaces.Import.IImplicitGeometryPool m_ImplicitGeomHandler;
        /// <summary>
        /// Collects every warning raised during conversion. Entries are only added here, never
        /// removed.
        /// </summary>
        public List<Warning> m_Warnings;
        /// <summary>
        /// Only ever set to true: whenever an appearance, polygon appearance or global surface data
        /// is met.
        /// </summary>
        public bool m_bIsTextured;

        /// <summary>
        /// Fixed seed 8, so the sequence of generated surface-ID suffixes repeats from run to run.
        /// Both fields are static and therefore shared by all instances in the process.
        /// </summary>
        private static readonly Random rand = new Random(8);
        /// <summary>
        /// Records every random number already used for an ID so no suffix is handed out twice in
        /// this process. Entries are never removed.
        /// </summary>
        private static readonly Dictionary<int, int> m_GeneratedRandIDs = new Dictionary<int, int>();


        /// <summary>
        /// Supplies the target sets (building, inventory, terrain) plus the session and owner used
        /// to look up materials.
        /// </summary>
        protected readonly DBDataSourceParams m_Params;

        /// <summary>
        /// Rejects three option combinations with MellaZoException. A make-implicit mode needs an
        /// InventorySet. MakeImplicitGeometryExplicit needs a BuildingSet.
        /// MakeImplicitGeometryExplicit together with a make-implicit mode is refused, e.g.
        /// MakeImplicitGeometryExplicit | MakeCityFurnitureImplicit.
        /// </summary>
        public MelnoNo2DBGeom(DBDataSourceParams param, IImplicitGeometryPool implicitGeomHandler,
            MelnoNoImportOptions options, GMLParser.CityModel model, int maxlod)
        {
            m_Params = param;
            m_Options = options;
            m_CityObjects = new List<GMLParser.CityObjectMember>();
            m_SurfaceDataMember = new List<GMLParser.SurfaceDataMember>();
            m_Warnings = new List<Warning>();
            m_Model = model;
            m_MaxLOD = maxlod;
            // With a fallback pool in place, later calls on the handler need no null check.
            m_ImplicitGeomHandler = implicitGeomHandler ?? new NullImplicitGeometryPool();
            
            if (param.InventorySet == null)
            {
                if (options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeCityFurnitureImplicit)
                    || options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeVegetationObjectImplicit))
                {
                    throw new MellaZoException("InventorySet must be set when an convert \"explicit to implicit\"-mode is set ");
                }
            }
            if (param.BuildingSet == null)
            {
                if (options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeImplicitGeometryExplicit))
                {
                    throw new MellaZoException("BuildingSet must be set when an convert \"implicit to explicit\"-mode is set ");
                }
            }
            if (options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeImplicitGeometryExplicit))
            {
                if (options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeCityFurnitureImplicit)
                    || options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeVegetationObjectImplicit))
                {
                    throw new MellaZoException("Inconsistent explicit/implicit conversion modes: MakeImplicitGeometryExplicit && (MakeVegetationObjectImplicit||MakeCityFurnitureImplicit)");
                }
            }
        }

        /// <summary>
        /// used to collect public geometries. call for all files, and use the public properties for Output, when done. data from subsequent files is appended.
        /// </summary>
        /// <param name="cityObjects"></param>
        public void AddCityObjects(List<GMLParser.CityObjectMember> cityObjects)
        {
            // Appends without removing duplicates; must be called before PrepareInputSourceData,
            // which consumes the list.
            m_CityObjects.AddRange(cityObjects);
        }

        protected readonly  List<GMLParser.SurfaceDataMember> m_SurfaceDataMember;

        public void AddSurfaceDataMember(GMLParser.AppearanceMember appearanceMember)
        {
            // Only surface data of the appearance whose theme equals the configured theme is kept.
            // It is applied at the end of PrepareInputSourceData, after all surfaces exist.
            if (appearanceMember.Theme == m_Options.sTheme)
            {
                m_SurfaceDataMember.AddRange(appearanceMember.SurfaceDataMembers);
            }
        }

        /// <summary>
        /// Every converted surface that has an ID, keyed by that ID. It stops an xlinked surface
        /// from being converted twice and is where appearance targets are looked up. It is
        /// recreated on each PrepareInputSourceData run.
        /// </summary>
        protected Dictionary<string, IUnpreparedSurface> m_dicAddedSurfacesByID;

        /// <summary>
        /// Sets possibly nonunique Ids by generating unique ones for later identification.
        /// </summary>
        public virtual void PrepareInputSourceData()
        {

            // First pass: register all surfaces so xlinks can be resolved later. Members that
            // throw are collected and removed only after the loop, because removing from
            // m_CityObjects while enumerating it would invalidate the enumerator.
            List<GMLParser.CityObjectMember> problemsList = null;
            foreach (GMLParser.CityObjectMember member in m_CityObjects)
            {
                GMLParser.Generic3DObject o;
                GMLParser.CityObjectGroup g;
                try
                {
                    if ( member is GMLParser.Generic3DObject) 
                    {
                        // With neither a building nor an inventory set, ProcessThisType rejects
                        // every object, so registering its surfaces would be wasted.
                        if (  m_Params.BuildingSet == null && m_Params.InventorySet == null)
                            continue;

                        o = member as GMLParser.Generic3DObject;
                        addSurfacesToDictionaries(o);

                    }
                    else if (member is GMLParser.CityObjectGroup)
                    {
                        if (  m_Params.BuildingSet == null && m_Params.InventorySet == null)
                            continue;


                        g = member as GMLParser.CityObjectGroup;

                        // Only Generic3DObject members of a group are registered; any other member
                        // only produces a warning.
                        foreach (GMLParser.GroupMember s in g.GroupMember)
                        {
                            if (s.GMLObject is GMLParser.Generic3DObject)
                            {
                                addSurfacesToDictionaries(s.GMLObject as GMLParser.Generic3DObject);
                            }
                            else
                            {
                                AddWarning(m_Warnings,
                                    new Warning(Warning.WarningType.UnsupportedTypeIgnored, 
                                        1, "MelnoNo type " + s.GetType()+" was ignored"));
                            }
                        }

                    }
                    else if (member is GMLParser.ReliefFeature)
                    {
                        // TIN wird beim nächsten durchlauf verarbeitet
                    }
                    else
                    {
                        AddWarning(m_Warnings, new Warning(Warning.WarningType.UnsupportedTypeIgnored, 1, "MelnoNo type " + member.GetType() + " was ignored"));
                    }
                }
                catch (Exception e)
                {
                    // The list is created lazily, so it stays null in the usual case where nothing
                    // fails.
                    if (problemsList == null)
                        problemsList = new List<GMLParser.CityObjectMember>();
                    problemsList.Add(member);
                    log.Warn("PrepareInputSourceData failed", e);

                    AddWarning(m_Warnings, new Warning(Warning.WarningType.UnsupportedTypeIgnored, 1, "DEBUG WARNING: Exception in collecting Surfaces to dictionary: " + e.Message));
                }
            }

            if (problemsList != null)
            {
                foreach (GMLParser.CityObjectMember om in problemsList)
                {
                    m_CityObjects.Remove(om);
                }
            }

            // Prototypes from the model's implicit geometry pool go into the bounded dictionaries
            // so xlinks pointing at their surfaces resolve in chooseLODSurfaces_Helper.
            if (m_Model != null)
            {
                List<Pair<string, GMLParser.LodXObject>> pl = GMLParser.ImplicitGeometryPool.GetNewPrototypes(m_Model);
                if (pl != null)
                {
                    foreach (Pair<string, GMLParser.LodXObject> pair in pl)
                    {
                        GMLParser.LodXObject lodXObject = pair.value2;

                        addSurfacesToDictionaries_Helper(lodXObject, m_dicBSurfacesByID, m_dicBXlinkSurfaces, m_Warnings);
                    }
                }
            }

            m_dicAddedSurfacesByID = new Dictionary<string, IUnpreparedSurface>();

            // Flattens groups. j holds the original count, so members appended at the end are not
            // revisited as groups. RemoveAt(i--) with --j keeps i on the element that slid into
            // place. Example: [G(a,b), X] becomes [G,X,a,b] and then [X,a,b], with i=0 and j=1; X
            // is checked next and the loop ends.
            for (int i = 0, j = m_CityObjects.Count; i < j; ++i)
            {
                if (m_CityObjects[i] is GMLParser.CityObjectGroup)
                {
                    GMLParser.CityObjectGroup group = (GMLParser.CityObjectGroup)m_CityObjects[i];
                    foreach (GMLParser.GroupMember m in group.GroupMember)
                    {
                        if (m.GMLObject is GMLParser.Generic3DObject)
                            m_CityObjects.Add(m.GMLObject);
                        else
                        {
                            AddWarning(m_Warnings, new Warning(Warning.WarningType.UnsupportedTypeIgnored, 1, "MelnoNo type " + m.GetType() + " was ignored"));
                        }
                    }
                    m_CityObjects.RemoveAt(i--);
                    --j;
                }
            }

            // Second pass. The head of the queue is always removed in finally, so an object that
            // throws is dropped and the loop still ends.
            while (m_CityObjects.Count > 0)
            {
                try
                {
                    // Tries LOD slots from m_MaxLOD down to 0, and that index is used on the LOD
                    // arrays. chooseLODSurfaces returns true only when it produced a group and
                    // bUseAllLODs is off. With that option off, only the highest available LOD is
                    // kept. With it on, each LOD that has geometry yields its own group.
                    for (int i = m_MaxLOD; i >= 0; --i)
                        if (m_CityObjects[0] is GMLParser.Generic3DObject)
                        {
                            // Nothing can be produced without a target set, so the LOD loop is
                            // left at once.
                            if (  m_Params.BuildingSet == null
                             && m_Params.InventorySet == null)
                                break;
                            GMLParser.Generic3DObject obj = (GMLParser.Generic3DObject)m_CityObjects[0];
                            
                            if (chooseLODSurfaces( obj, i , false, null))
                                break;
                        }
                        else if (m_CityObjects[0] is GMLParser.CityObjectGroup)
                        {
                            // groups were resolved into their members above
                        }
                        else if (m_CityObjects[0] is GMLParser.ReliefFeature)
                        {
                            GMLParser.ReliefFeature r = (GMLParser.ReliefFeature)m_CityObjects[0];
                            // Triangles are taken only in the iteration whose index equals the
                            // feature's own LOD. All relief features add to one shared GeomTinPart
                            // in the terrain set.
                            if (r.Lod != i)
                                continue;
                            if (m_AllTIN == null)
                            {
                                m_AllTIN = new GeomTinPart();
                            }
                            foreach (IVertex[] vs in r.Triangles)
                            {
                                Triangle t = new Triangle(m_Params.TerrainSet, vs); 
                                m_AllTIN.Add(t);
                            }
                            // With bUseAllLODs the loop goes on, but the LOD check above skips the
                            // remaining indices.
                            if(m_Options.bUseAllLODs)
                                continue;
                            break;
                        }
                        else
                        {
                            AddWarning(m_Warnings,
                                new Warning(Warning.WarningType.UnsupportedTypeIgnored, 1, "MelnoNo type " + m_CityObjects[0].GetType() + " was ignored"));
                        }
                        
                    // Appearances are attached only after chooseLODSurfaces has put this object's
                    // surfaces into m_dicAddedSurfacesByID, because targets are looked up there.
                    // Objects with implicit geometry are excluded. An appearance applies when its
                    // theme matches, or when the model has at most one theme.
                    if (m_CityObjects[0] is GMLParser.Generic3DObject)
                        {
                            GMLParser.Generic3DObject obj = (GMLParser.Generic3DObject)m_CityObjects[0];
                            if (  obj.ImplicitGeometry == null && ProcessThisType(obj))
                            {
                                int count = 0;
                                if (obj.AppearanceMember != null)
                                {
                                    m_bIsTextured = true;
                                    foreach (GMLParser.AppearanceMember member in obj.AppearanceMember)
                                    {
                                        if (member.Theme == m_Options.sTheme || m_Model.AppearanceThemes.Count <= 1)
                                        {
                                            foreach (GMLParser.SurfaceDataMember member2 in member.SurfaceDataMembers)
                                            {

                                                count += ConnectSurfaceTexturesInDictionarysWitchAppearanceMember(m_Params, member2,
                                                    m_dicAddedSurfacesByID, m_dicCompositeSurfacesIDs, m_Warnings);

                                            }
                                        }
                                    }
                                }

                                // Parts carry their own appearance members, which target surfaces
                                // already merged into the parent's group.
                                foreach (GMLParser.Generic3DObject part in obj.Parts)
                                {
                                    if (part.AppearanceMember != null)
                                    {
                                        m_bIsTextured = true;
                                        foreach (GMLParser.AppearanceMember member in part.AppearanceMember)
                                        {
                                            if (member.Theme == m_Options.sTheme || m_Model.AppearanceThemes.Count <= 1)
                                            {
                                                foreach (GMLParser.SurfaceDataMember member2 in member.SurfaceDataMembers)
                                                {
                                                    ConnectSurfaceTexturesInDictionarysWitchAppearanceMember(m_Params, member2, m_dicAddedSurfacesByID,
                                                        m_dicCompositeSurfacesIDs, m_Warnings);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        
                   
                }
                catch (Exception e)
                {
                    // Breaks into an attached debugger and records a warning. Groups this object
                    // already added to m_AllData before the failure stay there.
                    if (Debugger.IsAttached)
                        Debugger.Break();
                    AddWarning(m_Warnings, new Warning(Warning.WarningType.UnsupportedTypeIgnored, 1, "DEBUG WARNING: cityObjectMember dropped because an error occured: " + e.Message));
                }
                finally
                {
                    m_CityObjects.RemoveAt(0);
                }
            }
            // Global appearance data applies last, so it can reach surfaces of every object
            // converted above.
            if (m_SurfaceDataMember.Count > 0)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                m_bIsTextured = true;
                foreach (GMLParser.SurfaceDataMember member in m_SurfaceDataMember)
                {
                    try
                    {
                        ConnectSurfaceTexturesInDictionarysWitchAppearanceMember(m_Params, member, m_dicAddedSurfacesByID,
                            m_dicCompositeSurfacesIDs, m_Warnings);
                    }
                    catch (Exception e)
                    {
                        AddWarning(m_Warnings, new Warning(Warning.WarningType.Error, 1, "DEBUG WARNING: Exception while dereferencing textures to surfaces: " + e.Message));
                    }
                }
            }
            // Gives each converted surface that a bounded member xlinks to the surface type of
            // that member. The '#' is stripped before lookup, e.g. "#wall1" finds "wall1".
            foreach (string s in m_dicBXlinkSurfaces.Keys)
            {
                string n = s.StartsWith("#") ? s.Remove(0, 1) : s;

                if (m_dicAddedSurfacesByID.ContainsKey(n))
                {
                    IUnpreparedSurface surface = m_dicAddedSurfacesByID[n];
                    string type = m_dicBXlinkSurfaces[s].SurfaceType;
                    surface.Type = type;
                }
            }

            // The registration dictionaries are only needed for xlink resolution, which is
            // finished at this point.
            m_dicBSurfacesByID = null;
            m_dicBXlinkSurfaces = null;
            m_dicNBSurfacesByID = null;
            m_dicNBXlinkSurfaces = null;
            PostProcessing();

            m_CityObjects.Clear();
        }

        /// <summary>
        /// When the pool keeps implicit geometry, converts groups of type SolitaryVegetationObject
        /// or CityFurniture into prototype plus instance, provided the matching make-implicit mode
        /// is set. Each such group's vertices are passed through GeoVector3.Sub with the
        /// bounding-box minimum, and that minimum becomes the instance reference point. Converted
        /// groups are removed from m_AllData.
        /// </summary>
        private void PostProcessing()
        {
            if (m_ImplicitGeomHandler == null || m_ImplicitGeomHandler.TransformImplicitGeometriesToExplicit )
                return;
            if (m_AllData == null)
                return;

            List<int> remove = new List<int>();
            int index = 0;
            foreach(GeomGroup geom in m_AllData)
            {
                string type = geom.Type;
                try
                {
                    if (
                        (type == "SolitaryVegetationObject"  && m_Options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeVegetationObjectImplicit))
                        || (type == "CityFurniture" && m_Options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeCityFurnitureImplicit))
                        )
                    {
                        // The box is computed before any vertex is touched, so min holds the
                        // original corner that later becomes the reference point.
                        AbstractGeomGroup.GetUnpreparedBoundingBox(geom, out IVertex min, out IVertex max);
                        foreach (IUnpreparedSurface surfaceData in geom.Surfaces.Values)
                        {
                            foreach (IVertex vert in surfaceData.Exterior.Vertices)
                            {
                                GeoVector3.Sub(vert, min);
                            }
                            if (surfaceData.Interiors != null)
                            {
                                foreach (Ring ring in surfaceData.Interiors)
                                {
                                    foreach (IVertex vert in ring.Vertices)
                                    {
                                        GeoVector3.Sub(vert, min);
                                    }
                                }
                            }
                        }

                        // The name combines the type and an object hash, so groups that hash alike
                        // share one prototype instead of creating another.
                        string protoName = type + " " + AbstractGeomGroup.GetObjectHash(geom);

                        if (!m_ImplicitGeomHandler.TryGetImplicitGeometryPrototype(protoName, out IPrototype prototype))
                        {
                            prototype = m_ImplicitGeomHandler.AddImplicitGeometryPrototype(protoName,ImportDescriptionHint, geom, null, false);
                        }

                        // The instance carries only the reference point. Its transformation is
                        // left null and its LOD is copied from the group.
                        GeomImplicitInstance instance = new GeomImplicitInstance(m_Params.InventorySet, geom.Id, 
                            type, geom.Lod, ImplicitGeometryType.InteriorObjectsOnly);
                        instance.SetReferencePoint((double)min.X, (double)min.Y, (double)min.Z);
                        instance.SetTransformation(null);

                        if (m_AllImplicit == null)
                        {
                            m_AllImplicit = new Dictionary<IPrototype, List<GeomImplicitInstance>>();
                        }
                        if (!m_AllImplicit.TryGetValue(prototype, out List<GeomImplicitInstance> list))
                        {
                            list = new List<GeomImplicitInstance>();
                            m_AllImplicit.Add(prototype, list);
                        }
                        list.Add(instance);

                        // Indices are collected and removed after the loop, because m_AllData
                        // cannot change during the foreach.
                        remove.Add(index);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    // continue skips the index++ below, so the index is raised here and later
                    // indices recorded in remove stay aligned with m_AllData.
                    index++;
                    continue;
                }
                

                index++;
            }

            int cnt = 0;
            // Indices come out ascending, and each earlier removal shifts the later ones left by
            // one. Example: remove [1,3] first deletes 1, then 3-1=2.
            foreach(int i in remove)
            {
                m_AllData.RemoveAt(i-(cnt++));
            }
        }

        /// <summary>
        /// Registers surfaces recursively. The object's own LOD geometry goes to the NB
        /// dictionaries. Bounded-by surfaces and their openings, in all four LOD slots, go to the B
        /// dictionaries. Parts are handled by recursion.
        /// </summary>
        protected void addSurfacesToDictionaries(GMLParser.Generic3DObject o)
        {
                foreach (GMLParser.LodXObject m in o.LODXObject)
                {
                    if (m != null)
                        addSurfacesToDictionaries_Helper(m, m_dicNBSurfacesByID, m_dicNBXlinkSurfaces, m_Warnings);
                }


                foreach (GMLParser.BoundedBy b in o.LODBoundedBy)
                {
                    // Four slots are read unconditionally, so each bounded-by entry needs
                    // LodXObject and LodXOpenings arrays of at least that length.
                    for (int j = 0; j < 4; ++j)
                    {
                        if (b.LodXObject[j] != null)
                            addSurfacesToDictionaries_Helper(b.LodXObject[j], m_dicBSurfacesByID, m_dicBXlinkSurfaces, m_Warnings);
                        if (b.LodXOpenings[j] != null)
                        {
                            foreach (GMLParser.LodXObject m in b.LodXOpenings[j])
                            {
                                addSurfacesToDictionaries_Helper(m, m_dicBSurfacesByID, m_dicBXlinkSurfaces, m_Warnings);

                            }
                        }
                    }
                }


                foreach (GMLParser.Generic3DObject part in o.Parts)
                {
                    addSurfacesToDictionaries(part);
                }
        }

        /// <summary>
        /// Xlinks are kept by href, with the first occurrence winning. Plain surfaces are keyed by
        /// ID. A missing or already used ID is replaced on the SurfaceMember itself by old ID +
        /// current time + "_" + random number, so later stages see the new ID. Two surfaces "s1"
        /// give "s1" and "s1&lt;time&gt;_&lt;n&gt;". A null ID simply loses its prefix.
        /// </summary>
        private static void addSurfacesToDictionaries_Helper(GMLParser.LodXObject o,
                                             Dictionary<string, GMLParser.SurfaceMember> byID,
                                             Dictionary<string, GMLParser.SurfaceMember> Xlinks,
                                             List<Warning> warnings)
        {
            foreach (GMLParser.SurfaceMember s in o.Surfaces)
            {
                if (s.xlinkhref != null)
                {
                    if (!Xlinks.ContainsKey(s.xlinkhref))
                        Xlinks.Add(s.xlinkhref, s);
                }
                else
                {
                    if (s.SurfaceID == null || byID.ContainsKey(s.SurfaceID))
                    {
                        int randNo = rand.Next();
                        while (m_GeneratedRandIDs.ContainsKey(randNo))
                        {
                            randNo = rand.Next();
                        }
                        m_GeneratedRandIDs.Add(randNo, randNo);
                        string name = s.SurfaceID + DateTime.Now + "_" + randNo;
                        // A surface that had no ID gets a name without a warning; only a real
                        // duplicate is reported.
                        if (s.SurfaceID != null)
                            AddWarning(warnings, new Warning(Warning.WarningType.UnsupportedTypeIgnored, 1,
                                "Double Surface. New ID was generated", new Pair<string, string>("SurfaceID", s.SurfaceID)));
                        s.SurfaceID = name;
                    }
                    byID.Add(s.SurfaceID, s);
                }
            }
        }

        /// <summary>
        /// Decides whether an object is converted. A building set accepts everything. With only an
        /// inventory set, objects with implicit geometry are accepted, and so are
        /// SolitaryVegetationObject or CityFurniture when their make-implicit mode is set. Every
        /// other case returns false.
        /// </summary>
        private bool ProcessThisType(GMLParser.Generic3DObject gmlCO)
        {
            if (m_Params.BuildingSet != null)
                return true;
            if (m_Params.InventorySet != null)
            {
                if (gmlCO.ImplicitGeometry != null)
                    return true;
                switch (gmlCO.GMLType)
                {
                    case "SolitaryVegetationObject":
                        if (m_Options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeVegetationObjectImplicit))
                            return true;
                        else
                            return false;
                    case "CityFurniture":
                        if (m_Options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeCityFurnitureImplicit))
                            return true;
                        else
                            return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Without a building set, the group is attached to a placeholder set named "dummy" + type,
        /// e.g. "dummyCityFurniture". Every call builds a new group.
        /// </summary>
        private GeomGroup CreateNewGeomGroup(string strId, string strType)
        {
            GeomGroup retval;
            if (m_Params.BuildingSet != null)
                retval = new GeomGroup(m_Params.BuildingSet, strId, strType);
            else
            {
                BuildingSetCommon b = new BuildingSetCommon("dummy" + strType);
                retval = new GeomGroup(b, strId, strType);
            }
            return retval;
        }

        /// <summary>
        /// Highest LOD slot index tried; also the starting point of the descending LOD loop.
        /// </summary>
        protected readonly int m_MaxLOD;

        /// <summary>
        /// Maps a composite surface ID to its member surface IDs, so an appearance that targets a
        /// composite reaches every member. It is created lazily once a LOD object with composites
        /// appears.
        /// </summary>
        protected Dictionary<string, List<string>> m_dicCompositeSurfacesIDs;

        public Dictionary<string, List<string>> dicCompositeSurfacesIDs
        {
            get { return m_dicCompositeSurfacesIDs; }
        }

        /// <summary>
        /// Collects one object's surfaces at one LOD into co: non-bounded geometry, bounded-by
        /// surfaces, openings, parts and implicit geometry. Parts recurse with bIsPart set, so only
        /// the top-level call stores the group. Returns true only when a non-empty group was stored
        /// and bUseAllLODs is off.
        /// </summary>
        protected bool chooseLODSurfaces(GMLParser.Generic3DObject gmlCO, int lod, bool bIsPart, GeomGroup co)
        {
            if (m_Options.bUseNonBoundedSurfaces && ProcessThisType(gmlCO) && gmlCO.LODXObject[lod] != null)
            {
                GMLParser.LodXObject o = gmlCO.LODXObject[lod];
                // The helper adds composite entries without a null check, so the dictionary must
                // exist before a LOD object with composites is passed in.
                if (m_dicCompositeSurfacesIDs == null && o.CompositeSurfaceIDs != null)
                {
                    m_dicCompositeSurfacesIDs = new Dictionary<string, List<string>>();
                }
                if (co == null)
                    co = CreateNewGeomGroup(gmlCO.ID, gmlCO.GMLType);
                chooseLODSurfaces_Helper(m_Params,o, co, m_dicAddedSurfacesByID, m_dicNBSurfacesByID, m_dicBSurfacesByID, ref m_bIsTextured, m_Warnings, m_dicCompositeSurfacesIDs);
            }

            if (m_Options.bUseBoundedSurfaces && ProcessThisType(gmlCO))
            {
                foreach (GMLParser.BoundedBy b in gmlCO.LODBoundedBy)
                {
                    if (b.LodXObject[lod] != null)
                    {
                        if (m_dicCompositeSurfacesIDs == null && b.LodXObject[lod].CompositeSurfaceIDs != null)
                        {
                            m_dicCompositeSurfacesIDs = new Dictionary<string, List<string>>();
                        }
                        if (co == null)
                            co = CreateNewGeomGroup(gmlCO.ID, gmlCO.GMLType);
                        chooseLODSurfaces_Helper(m_Params,b.LodXObject[lod], co,       m_dicAddedSurfacesByID, m_dicNBSurfacesByID, m_dicBSurfacesByID, 
                            ref m_bIsTextured, m_Warnings, m_dicCompositeSurfacesIDs);
                    }
                    if (b.LodXOpenings[lod] != null)
                    {
                        foreach (GMLParser.LodXObject o in b.LodXOpenings[lod])
                        {
                            if (m_dicCompositeSurfacesIDs == null && o.CompositeSurfaceIDs != null)
                            {
                                m_dicCompositeSurfacesIDs = new Dictionary<string, List<string>>();
                            }
                            if (co == null && m_Params.BuildingSet != null)
                                co = CreateNewGeomGroup(gmlCO.ID, gmlCO.GMLType);
                            chooseLODSurfaces_Helper(m_Params, o, co, m_dicAddedSurfacesByID, m_dicNBSurfacesByID, m_dicBSurfacesByID, 
                                ref m_bIsTextured, m_Warnings, m_dicCompositeSurfacesIDs);
                        }
                    }
                }
            }

            // Parts go into the parent's group at the same LOD, and only when a building set
            // exists.
            if (m_Params.BuildingSet != null)
                foreach (GMLParser.Generic3DObject part in gmlCO.Parts)
                {
                    if (co == null)
                        co = CreateNewGeomGroup(gmlCO.ID, gmlCO.GMLType);
                    chooseLODSurfaces(part, lod, true, co);
                }

            if (m_Options.bUseImpliciteGeometries)
            {
                if (gmlCO.ImplicitGeometry != null)
                {
                    // May turn a null co into the transformed group, merge surfaces into co, or
                    // only record an instance, leaving co untouched.
                    ProcessImplicits(gmlCO, gmlCO.GMLType, lod, ref co);
                }
            }
            if (!bIsPart && co != null && co.Surfaces.Count > 0)
            {
                if (m_AllData == null)
                {
                    m_AllData = new List<GeomGroup>();
                }

                // LOD slot indices start at 0 and stored LODs at 1, e.g. slot 2 becomes Lod 3.
                co.Lod = (short)(lod+1);
                // Buildings are excluded from triangle-patch optimization.
                if (m_Options.OptimizeTrianglePatchedObjects && co.Type != "Building")
                {
                    bool b = AbstractGeomGroup.TryOptimizeTrianglePatchedObject(co);
                    if (b && co.Type == "Building")
                    {
                        Debugger.Break();
                    }
                }
                m_AllData.Add(co);
                if(!m_Options.bUseAllLODs)
                   return true;
            }
            return false;
        }

        /// <summary>
        /// For each surface: resolves an xlink by stripping '#' and checking NB, then B, throwing
        /// MelnoNoException when neither has it. Skips surfaces already converted, so a surface
        /// referenced twice exists once. Otherwise it converts the surface, adds it to co by pkId
        /// and registers it by Id. Finally it copies composite entries.
        /// </summary>
        private static void chooseLODSurfaces_Helper(DBDataSourceParams param, GMLParser.LodXObject o, IAbstractGeomGroup co,
            Dictionary<string, IUnpreparedSurface> dicAddedSurfacesByID,
            Dictionary<string, GMLParser.SurfaceMember> dicNBSurfacesByID,
            Dictionary<string, GMLParser.SurfaceMember> dicBSurfacesByID,
           ref bool bIsTextured,
            List<Warning> warnings,
            Dictionary<string, List<string>> dicCompositeSurfacesIDs
            )
        {

            for (int i = 0; i < o.Surfaces.Count; i++)
            {
                GMLParser.SurfaceMember save = o.Surfaces[i];
                if (save.xlinkhref != null)
                {
                    string name;
                    if (save.xlinkhref.StartsWith("#"))
                        name = save.xlinkhref.Remove(0, 1);
                    else
                        name = save.xlinkhref;
                    if (dicNBSurfacesByID.ContainsKey(name))
                        save = dicNBSurfacesByID[name];
                    else if (dicBSurfacesByID.ContainsKey(name))
                        save = dicBSurfacesByID[name];
                    else
                        throw new MelnoNoException("xlink Surface not found: " + name);
                }
                // A surface without an ID cannot be found in dicAddedSurfacesByID, so it is
                // converted every time it is met.
                if (save.SurfaceID == null || !dicAddedSurfacesByID.ContainsKey(save.SurfaceID))
                {
                    // Polygon-level appearance still marks the data as textured but produces a
                    // deprecation warning; MakeGeomSurface applies it.
                    if (save.Appearance != null)
                    {
                        bIsTextured = true;
                        {
                            AddWarning(warnings, new Warning(Warning.WarningType.UnsupportedTypeIgnored, 1, "Polygon ist deprecated in MelnoNo ver 1.0"));
                        }
                    }
                    IUnpreparedSurface gs = MakeGeomSurface(param, save, co);
                    co.Surfaces.Add(gs.pkId, gs);
                    if (gs.Id != null)
                        dicAddedSurfacesByID.Add(gs.Id, gs);
                }
            }
            if (o.CompositeSurfaceIDs != null)
            {
                foreach (KeyValuePair<string, List<string>> pair in o.CompositeSurfaceIDs)
                {
                    // Dictionary.Add throws ArgumentException on a composite ID seen before. The
                    // caller's catch then drops the object.
                    dicCompositeSurfacesIDs.Add(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Builds the surface through the parent's factory. A polygon gets its exterior, an
        /// optional texture and material from the legacy appearance, and its interior rings. A
        /// triangle patch becomes one vertex list plus an index buffer.
        /// </summary>
        private static IUnpreparedSurface MakeGeomSurface(DBDataSourceParams param, GMLParser.SurfaceMember save, IAbstractGeomGroup parent)
        {
            IUnpreparedSurface gs = parent.NewUnpreparedSurfaceImpl(save.SurfaceID, save.SurfaceType);
            if (!save.IsTrianglePatch)
            {
                gs.Exterior = new Ring(save.Exterior.id);
                gs.Exterior.Vertices = save.Exterior.Vertices;
                if (save.Appearance != null)
                {
                   
                    if (save.Interior != null)
                    {
                        // A textured legacy polygon with holes cannot be converted and aborts the
                        // whole object.
                        throw new MellaZoException("Found deprected polygon with texture. unable to convert textured polygons, marked as deprecated.");
                    }
                    else
                    {
                        if (save.Appearance.HasTexture)
                        {
                            gs.TexturePath = save.Appearance.sTexture;
                            gs.Exterior.TextureCoords = save.Appearance.TextureCoordinates;
                        }
                        
                        // Ambient is fixed at one fifth of the diffuse colour. Without params no
                        // material is looked up.
                        if (save.Appearance.HasMaterial && param != null)
                        {

                            ColorValue dif = new ColorValue(save.Appearance.DiffuseColor);
                            ColorValue amb = dif * 0.2f;
                            gs.Material = Material.GetMaterial(param.Session, param.ModelOwner, dif, amb);
                        }
                    }
                }
                if (save.Interior != null)
                {
                    // Interiors stay null when the source list is null or empty.
                    if (save.Interior.Count > 0)
                    {
                        gs.Interiors = new List<Ring>(save.Interior.Count);
                        foreach (GMLParser.SurfaceMember.LinearRing sr in save.Interior)
                        {
                            Ring r = new Ring(sr.id);
                            r.Vertices = sr.Vertices;
                            gs.Interiors.Add(r);
                        }
                    }
                }
            }
            else
            {
                // Each patch adds its first three vertices, and the face points at them. Example:
                // the second patch starts at m=3 and gives face (3,4,5).
                gs.Exterior = new Ring();
                gs.Exterior.Vertices = new List<IVertex>();
                gs.Indexbuffer = new List<IFace16>();
                foreach (GMLParser.SurfaceMember.LinearRing f in save.TrianglePatch)
                {
                    int m = gs.Exterior.Vertices.Count;

                    if (f.Vertices.Count != 3 || f.Vertices.Count != 4)
                    {
                        gs.Exterior.Vertices.Add(f.Vertices[0]);
                        gs.Exterior.Vertices.Add(f.Vertices[1]);
                        gs.Exterior.Vertices.Add(f.Vertices[2]);
                    }
                    // Indices are cast to ushort, so they address the right vertices only while
                    // the vertex count stays within 65536.
                    gs.Indexbuffer.Add(new Face16((ushort)(m), (ushort)(m + 1), (ushort)(m + 2)));
                }
            }
            return gs;
        }

        /// <summary>
        /// Applies one surface-data entry. Each target resolves to a converted surface or to the
        /// members of a composite; unresolved targets are warned about (when warnings is not null)
        /// and skipped. The result counts textured surfaces plus surfaces visited for material.
        /// </summary>
        protected internal static int ConnectSurfaceTexturesInDictionarysWitchAppearanceMember(DBDataSourceParams param,
            GMLParser.SurfaceDataMember member,
            IDictionary<string, IUnpreparedSurface> dicAddedSurfacesByID,
            Dictionary<string, List<string>> dicCompositeSurfacesIDs,
            List<Warning> warnings
            )
        {
            int count = 0;
            if (member.HasTexture())
            {
                // remove backslashes for win and linux compatibility
                while(member.Texture.ImageURI.StartsWith("/"))
                    member.Texture.ImageURI=member.Texture.ImageURI.Remove(0,1);

                while (member.Texture.ImageURI.StartsWith("\\"))
                {
                    member.Texture.ImageURI = member.Texture.ImageURI.Remove(0, 1);
                }

                foreach (GMLParser.ParameterizedTexture.Target target in member.Texture.Targets)
                {
                    string sID = target.sTarget;
                    if (sID.StartsWith("#"))
                        sID = sID.Remove(0, 1);
                    List<string> surfaceIDs;
                    if(dicAddedSurfacesByID.ContainsKey(sID))
                    {
                        surfaceIDs = new List<string>(1);
                        surfaceIDs.Add(sID);
                    } else if (dicCompositeSurfacesIDs != null && dicCompositeSurfacesIDs.ContainsKey(sID))
                    {
                        surfaceIDs = dicCompositeSurfacesIDs[sID];
                    }
                    else
                    {
                        if (warnings != null)
                            AddWarning(warnings, new Warning(Warning.WarningType.Error, 1,
                                "Appearance Target not found", sID));
                        continue;
                    }

                    foreach (string surfaceID in surfaceIDs)
                    {
                        // Composite member IDs are indexed directly, so each member must already
                        // be converted; otherwise KeyNotFoundException reaches the caller.
                        IUnpreparedSurface gs = dicAddedSurfacesByID[surfaceID];
                        // The first texture wins. A later one is only reported when its path
                        // differs.
                        if (gs.HasTexture()) // no double processing of multiple appearanceMembers
                        {
                            if (!gs.TexturePath.EndsWith(member.Texture.ImageURI) && warnings != null)
                            {
                                warnings.Add(new Warning(Warning.WarningType.Error, 1,
                                    "Texture was referenced by multiple appearanceMember",
                                    new Pair<string>(surfaceID, "(" + gs.TexturePath + ") and (" + member.Texture.ImageURI + ")")));
                            }
                        }
                        else
                        {
                            // Coordinates without a texture path mean another source already wrote
                            // them; this aborts the call with an exception.
                            if (gs.Exterior.TextureCoords != null)
                            {
                                throw new MelnoNoException("Surface already textured. ID: " + gs.Id);
                            }
                            string exteriorId = gs.Exterior.ID;
                            // Coordinates are set only when the exterior ring has an ID listed in
                            // the target. Otherwise the surface stays untextured and uncounted.
                            if (!string.IsNullOrEmpty(exteriorId)
                                &&  target.TargetTextureCoordinates.ContainsKey(exteriorId))
                            {
                                gs.Exterior.TextureCoords = new List<IVertexTextureCoordinate>(target.TargetTextureCoordinates[exteriorId].Count);

                                IList<IVertexTextureCoordinate> tCs = target.TargetTextureCoordinates[exteriorId];
                                foreach (VertexTextureCoordinate tC in tCs)
                                {
                                    gs.Exterior.TextureCoords.Add(tC);
                                }
                                if (gs.Interiors != null)
                                {
                                    // Interior coordinates are used only when the target holds
                                    // exactly one coordinate set per interior plus one for the
                                    // exterior.
                                    if (gs.Interiors.Count == target.TargetTextureCoordinates.Count - 1)
                                    {
                                        foreach (Ring i in gs.Interiors)
                                        {
                                            i.TextureCoords = new List<IVertexTextureCoordinate>();
                                            string id = i.ID;
                                            if (string.IsNullOrEmpty(id)
                                                || !target.TargetTextureCoordinates.ContainsKey(id))
                                            {
                                                // An interior without coordinates clears the
                                                // coordinates of the exterior and of every interior
                                                // processed so far.
                                                gs.Exterior.TextureCoords = null;
                                                foreach (Ring j in gs.Interiors)
                                                {
                                                    j.TextureCoords = null;
                                                }
                                                continue;
                                            }
                                            IList<IVertexTextureCoordinate> tCr = target.TargetTextureCoordinates[id];
                                            i.TextureCoords = new List<IVertexTextureCoordinate>(tCr.Count);
                                            foreach (VertexTextureCoordinate tC in tCr)
                                            {
                                                i.TextureCoords.Add(tC);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (warnings != null)
                                            warnings.Add(new Warning(Warning.WarningType.UnsupportedTypeIgnored, 1,
                                                "Surface contains interior Rings with no texture coordinates. ID: " + surfaceID));
                                    }
                                }

                                // A missing wrap mode counts as "wrap". "mirror" and any other
                                // value leave the coordinates as given.
                                switch (member.Texture.WrapMode)
                                {
                                    case null:
                                    case "wrap":
                                        CheckAndRepairTexturecoordinatesInWrapMode(gs);
                                        break;
                                    case "mirror":
                                        break;
                                }

                                gs.TexturePath = member.Texture.ImageURI;
                                count++;
                            }
                        }
                    }
                }
            }
            if (member.HasMaterial())
            {

                foreach (string target in member.Material.Targets)
                {
                    string sID;
                    if (target.StartsWith("#"))
                        sID = target.Remove(0, 1);
                    else
                        sID = target;
                    List<string> surfaceIDs;
                    if (dicAddedSurfacesByID.ContainsKey(sID))
                    {
                        surfaceIDs = new List<string>(1);
                        surfaceIDs.Add(sID);
                    }
                    else if (dicCompositeSurfacesIDs != null && dicCompositeSurfacesIDs.ContainsKey(sID))
                    {
                        surfaceIDs = dicCompositeSurfacesIDs[sID];
                    }
                    else
                    {
                        if (warnings != null)
                            warnings.Add(new Warning(Warning.WarningType.Error, 1,
                              "Appearance Target not found", sID));

                        continue;
                    }

                    foreach (string surfaceID in surfaceIDs)
                    {
                        IUnpreparedSurface gs = dicAddedSurfacesByID[surfaceID];

                        // Ambient scales diffuse by AmbientIntensity. Shininess is scaled by 128,
                        // e.g. 0.2 gives 25.6. Alpha is one minus transparency, e.g. 0.25 gives
                        // 0.75.
                        ColorValue diffuse = new ColorValue(member.Material.DiffuseColor);
                        ColorValue ambient = diffuse * member.Material.AmbientIntensity;

                        ColorValue specular = new ColorValue(member.Material.SpecularColor);
                        ColorValue emissive = new ColorValue(member.Material.EmisiveColor);
                        float shininess = member.Material.Shininess * 128;
                        float alpha = 1 - member.Material.Transparency;

                        Material mat = Material.GetMaterial(param.Session, param.ModelOwner, diffuse, ambient,
                            specular, emissive, shininess, alpha);

                        // The existing material stays on the surface in both warning cases. The
                        // surface still adds to the count.
                        if (gs.HasMaterial())
                        {
                            if (warnings != null)
                            {
                                if (gs.Material.pkId == mat.pkId)
                                {
                                    warnings.Add(new Warning(Warning.WarningType.AlreadyProcessed, 1,
                                    "Material was already set (same Material)"));
                                }
                                else
                                {
                                    warnings.Add(new Warning(Warning.WarningType.AlreadyProcessed, 1,
                                    "Material was already set with different Material. Existing material was overwritten."));
                                }
                            }
                        }
                        else
                        {
                            gs.Material = mat;
                        }
                        count++;
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// Finds the centre of the exterior texture-coordinate box and floors it per axis. When a
        /// floored value is odd, every exterior and interior coordinate on that axis gets +1.
        /// Example: u 1.2–1.8 gives centre 1.5 and floor 1, so u becomes 2.2–2.8. C# % keeps the
        /// sign, so a centre of -0.5 (floor -1, -1 % 2 = -1) is shifted as well, to 0.5.
        /// </summary>
        private static void CheckAndRepairTexturecoordinatesInWrapMode(IUnpreparedSurface s) {
            // repair wrap mode texture coordinates
            if (s.Exterior.TextureCoords == null)
                return;
            float minx = float.MaxValue;
            float miny=float.MaxValue;
            float maxx = float.MinValue;
            float maxy= float.MinValue;
            foreach (IVertexTextureCoordinate c in s.Exterior.TextureCoords)
            {
                minx = System.Math.Min(minx, c.t1); 
                miny = System.Math.Min(miny, c.t2);
                maxx = System.Math.Max(maxx, c.t1);
                maxy = System.Math.Max(maxy, c.t2);
            }
            float distx = (minx + maxx) / 2;
            float disty = (miny + maxy) / 2;

            int cx = (int)System.Math.Floor(distx);
            int cy = (int)System.Math.Floor(disty);
            int x = 0, y = 0;
         
            bool doit = false;
            if (cx % 2 != 0)
            {
                x = 1;
                doit = true;
            }
            if (cy % 2 != 0)
            {
                y = 1;
                doit = true;
            }
            if (doit)
            {
                if (s.Exterior.TextureCoords != null)
                {
                    foreach (IVertexTextureCoordinate c in s.Exterior.TextureCoords)
                    {
                        c.t1 += x;
                        c.t2 += y;
                    }
                }
                if (s.Interiors != null)
                {
                    foreach (Ring r in s.Interiors)
                    {
                        if (r.TextureCoords != null)
                        {
                            foreach (IVertexTextureCoordinate c in r.TextureCoords)
                            {
                                c.t1 += x;
                                c.t2 += y;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Adds implicit geometries 
        /// </summary>
        /// <param name="gmlCO">cityobject to process</param>
        /// <param name="gmlType">type name used for created prototypes and instances</param>
        /// <param name="lod">level-of-detail </param>
        /// <param name="co">group receiving transformed surfaces; set to the transformed group when null</param>
    
        // ReSharper disable once CognitiveComplexity
        private void ProcessImplicits(GMLParser.Generic3DObject gmlCO, string gmlType, int lod, ref GeomGroup co)
        {
            // Works only on the implicit geometry stored in this LOD slot. The prototype comes
            // from a library object, or else from an xlinked LOD object in the model. Afterwards
            // it is expanded into explicit surfaces or recorded as an instance.
            if (gmlCO.ImplicitGeometry[lod] != null)
            {
                // store transformation info in the instance
                GMLParser.ImplicitGeometry implicitGeom = gmlCO.ImplicitGeometry[lod];

                IPrototype prototype = null;
                if (implicitGeom.libraryObject != null)
                {

                    // Library prototypes are keyed by the library object name. The first use loads
                    // the geometry through the pool and registers it with the transformation
                    // matrix, and later uses reuse it. A null geometry leaves prototype null, so
                    // the xlink route is tried next.
                    if (!m_ImplicitGeomHandler.ContainsGeometryPrototype(implicitGeom.libraryObject))
                    {
                        IAbstractGeomGroup geomGroup = m_ImplicitGeomHandler.GetGeometryPrototypeFromLibraryObject(null,
                            implicitGeom.mimeType, implicitGeom.libraryObject);
                        if (geomGroup != null)
                        {
                            prototype = m_ImplicitGeomHandler.AddImplicitGeometryPrototype(
                                implicitGeom.libraryObject, ImportDescriptionHint , geomGroup, Matrix.Decimal16ToDouble4x4(implicitGeom.transformationMatrix),
                                false);
                        }
                    }
                    else
                    {
                        m_ImplicitGeomHandler.TryGetImplicitGeometryPrototype(implicitGeom.libraryObject, out prototype);
                    }
                }
                // Xlinked prototypes are registered under the xlink name. Their surfaces go into
                // local dictionaries, so they do not mix with the object surfaces held in
                // m_dicAddedSurfacesByID.
                if (prototype == null  && implicitGeom.ImplicitXLink !=null)
                {
                    // searchfor nongroup lodx object via xlink
                // search for prototype... the target can be anywhere
                
                    GMLParser.LodXObject o = GMLParser.ImplicitGeometryPool.GetLodXObject(m_Model, implicitGeom.ImplicitXLink);
                    if (o != null)
                    {
                        if (!m_ImplicitGeomHandler.TryGetImplicitGeometryPrototype(implicitGeom.ImplicitXLink, out prototype))
                        {

                            Dictionary<string, IUnpreparedSurface> dicLodXObjectSurfacesByID = new Dictionary<string, IUnpreparedSurface>();
                            Dictionary<string, GMLParser.SurfaceMember> dicBSurfacesByID = new Dictionary<string, GMLParser.SurfaceMember>();
                            Dictionary<string, GMLParser.SurfaceMember> dicNBSurfacesByID = new Dictionary<string, GMLParser.SurfaceMember>();
                            Dictionary<string, List<string>> dicComposites = new Dictionary<string, List<string>>();
                            if (m_dicCompositeSurfacesIDs == null && o.CompositeSurfaceIDs != null)
                            {
                                m_dicCompositeSurfacesIDs = new Dictionary<string, List<string>>();
                            }
                                IAbstractGeomGroup targetGeomGroup = null;
                            // The prototype goes to the inventory set when the pool keeps implicit
                            // geometry, and otherwise to the building set. Its LOD is the implicit
                            // LOD + 1. Without a usable set no prototype is created.
                            if (!m_ImplicitGeomHandler.TransformImplicitGeometriesToExplicit
                            && m_Params.InventorySet != null)
                            {
                                targetGeomGroup = new GeomImplicitPrototype(m_Params.InventorySet, implicitGeom.ImplicitXLink, gmlType,
                                   (sbyte)(implicitGeom.Lod + 1));

                            } else if (m_Params.BuildingSet != null)
                            {
                                targetGeomGroup = new GeomGroup(m_Params.BuildingSet, implicitGeom.ImplicitXLink, gmlType, (sbyte)(implicitGeom.Lod + 1));
                            }
                            
                            if (targetGeomGroup != null)
                            {
                                chooseLODSurfaces_Helper(m_Params, o, targetGeomGroup, dicLodXObjectSurfacesByID, dicNBSurfacesByID, dicBSurfacesByID,
                                   ref m_bIsTextured, m_Warnings, dicComposites);
                                // now lets add all the texures defined in the defining cityobject
                                int countW = 0;
                                // The defining object's appearances are applied to the prototype
                                // surfaces with warnings null, so targets outside the prototype
                                // are skipped silently.
                                if (gmlCO.AppearanceMember != null)
                                {
                                    m_bIsTextured = true;
                                    foreach (GMLParser.AppearanceMember member in gmlCO.AppearanceMember)
                                    {
                                        if (member.Theme == m_Options.sTheme || m_Model.AppearanceThemes.Count <= 1)
                                        {
                                            foreach (GMLParser.SurfaceDataMember member2 in member.SurfaceDataMembers)
                                            {

                                                countW += ConnectSurfaceTexturesInDictionarysWitchAppearanceMember(m_Params, member2, dicLodXObjectSurfacesByID,
                                                    dicComposites,
                                                    null);

                                            }
                                        }
                                    }
                                }
                                prototype = m_ImplicitGeomHandler.AddImplicitGeometryPrototype(implicitGeom.ImplicitXLink,
                                    ImportDescriptionHint,
                                    targetGeomGroup, Matrix.Decimal16ToDouble4x4(implicitGeom.transformationMatrix), true);
                            }
                        }
                    }
                }
                if (prototype != null)
                {
                    string id = gmlCO.ID;
                    // When expanding, the pool places the prototype using the matrix and the
                    // reference point. The result becomes co or is merged into it, and merging
                    // throws on a surface key that already exists.
                    if (m_ImplicitGeomHandler.TransformImplicitGeometriesToExplicit || m_Options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeImplicitGeometryExplicit))
                    {
                        GeomGroup transformed = m_ImplicitGeomHandler.TransformFromPrototype(prototype, implicitGeom.transformationMatrix, implicitGeom.ReferencePoint, id);

                        if (co == null)
                        {
                            co = transformed;
                        }
                        else
                        {
                            foreach (KeyValuePair<string, IUnpreparedSurface> pair in transformed.Surfaces)
                            {
                                co.Surfaces.Add(pair.Key, pair.Value);
                            }
                        }
                    } else if (  m_Params.InventorySet != null && !m_Options.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeImplicitGeometryExplicit)) // SaveImplicit

                    {
                        // Otherwise an instance is recorded under its prototype in the inventory
                        // set, with LOD = slot + 1 and the reference point and matrix converted to
                        // double.
                        if (m_AllImplicit == null)
                        {
                            m_AllImplicit = new Dictionary<IPrototype, List<GeomImplicitInstance>>();
                        }
                        if (!m_AllImplicit.TryGetValue(prototype, out List<GeomImplicitInstance> list))
                        {
                            list = new List<GeomImplicitInstance>();
                            m_AllImplicit.Add(prototype, list);
                        }
                        GeomImplicitInstance instance = new GeomImplicitInstance(m_Params.InventorySet, id, gmlType,
                            (short)(lod+1), ImplicitGeometryType.DefaultImplicitGeometry);
                        instance.SetReferencePoint((double)implicitGeom.ReferencePoint.X, (double)implicitGeom.ReferencePoint.Y, (double)implicitGeom.ReferencePoint.Z);
                        instance.SetTransformation(Matrix.Decimal16ToDouble4x4(implicitGeom.transformationMatrix));
                        list.Add(instance);
                    }
                }
            }
        }

        /// <summary>
        /// some options.
        /// </summary>
        public class MelnoNoImportOptions
        {
            /// <summary>
            /// By default both surface kinds and implicit geometry are used, optimization is off
            /// and the theme is "NoTheme". bUseAllLODs starts true, and MakeExplicitMode keeps its
            /// default value.
            /// </summary>
            public MelnoNoImportOptions()
            {
                bUseBoundedSurfaces = true;
                bUseNonBoundedSurfaces = true;
                bUseImpliciteGeometries = true;
                OptimizeTrianglePatchedObjects = false;

                sTheme = "NoTheme";
            }

            public bool bUseBoundedSurfaces;
            public bool bUseNonBoundedSurfaces;
            public bool bUseImpliciteGeometries;

            /// <summary>
            /// When true, every LOD that has geometry yields its own group instead of only the
            /// highest one.
            /// </summary>
            public bool bUseAllLODs = true;

            public string sTheme;
            public MelnoNoMakeExplicitImplicitModes MakeExplicitMode;
            public bool OptimizeTrianglePatchedObjects;

            /// <summary>
            /// Flag test that is true only when every bit of type is set. Example: with mode A|B, A
            /// gives true and A|C gives false.
            /// </summary>
            public virtual bool IsMakeExplicitTypeSet(
                MelnoNoMakeExplicitImplicitModes type)
            {
                return (MakeExplicitMode & type) == type;
            }
        }
    }
}
