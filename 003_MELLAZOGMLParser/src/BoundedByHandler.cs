/*
 * Handles the children of a bounding element while a GML stream is parsed. Thematic surface
 * elements set the current surface type and id. Window and Door elements become opening objects.
 * LoD geometry elements go to one shared LodXHandler, which fills a per-level LodXObject. The
 * surface type, surface id and a usage counter persist across StartElement calls, so each geometry
 * object is named after the most recently seen surface. Returning m_LodXHandler hands the geometry
 * element to that handler; every other element, including surfaces and openings, continues to the
 * base handler.
 */
using System.Collections.Generic;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{
    internal class BoundedByHandler : SimpleGMLHandler
    {
        #region members
        protected readonly LodXHandler m_LodXHandler;
        protected string        m_SurfaceType;
        protected string        m_SurfaceID;

        /// <summary>
        /// Opening most recently created for a Window or Door. Geometry of a level that already has
        /// an opening list is routed into it instead of into a new object.
        /// </summary>
        protected LodXObject    m_curLodXOpening;

        private int             m_iCurSurfaceIDUsage;
        #endregion

        #region properties
        public BoundedBy BoundedBy
        {
            get { return m_curObject as BoundedBy; }

            set { m_curObject = value; }
        }

        public string curSurfaceType
        {
            get { return m_SurfaceType; }
        }

        public string curSurfaceID
        {
            get { return m_SurfaceID; }
        }

        /// <summary>
        /// Pre-increments, so the first call after a new surface id returns 1. With surface id
        /// "w1", the first lod2MultiSurface gets the id "w1_lod2MultiSurface_1".
        /// </summary>
        public int GetSurfaceIDUsageCounter()
        {
            return ++m_iCurSurfaceIDUsage;
        }
        #endregion

        #region class methods
        public BoundedByHandler(GMLStatistics gMLStatistics, CityModel model, IGMLParserChunkReceiver receiver, ISaveXMLSwitcher switcher, bool bSaveOtherTags)
            : base(model, receiver, null, bSaveOtherTags)
        {
            // One LodXHandler is built here and reused for every geometry element, re-targeted
            // through resetHandler each time.
            m_LodXHandler = new LodXHandler(gMLStatistics, model, receiver, switcher, bSaveOtherTags);
        }

        public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
        {
            switch (localname)
            {
                case "WallSurface":
                case "RoofSurface":
                case "GroundSurface":
                case "ClosureSurface":
                case "CeilingSurface":
                case "InteriorWallSurface":
                case "FloorSurface":
                case "WaterSurface":
                    // Surface id and counter are replaced only when the element carries gml:id;
                    // otherwise the previous surface id stays in effect.
                    m_SurfaceType = localname;
                    if (attrs.Length > 0 && attrs.IsSpecified("gml:id"))
                    {
                        m_SurfaceID = attrs.GetValue("gml:id");
                        m_iCurSurfaceIDUsage = 0;
                    }
                    break;

                case "Window":
                case "Door":
                case "lod1Solid":
                case "lod1MultiSurface":
                case "lod2Solid":
                case "lod2Surface":
                case "lod2MultiSurface":
                case "lod3Solid":
                case "lod3Surface":
                case "lod3MultiSurface":
                case "lod4Solid":
                case "lod4Surface":
                case "lod4MultiSurface":
                case "lod1Geometry":
                case "lod2Geometry":
                case "lod3Geometry":
                case "lod4Geometry":
                    LodXObject newObject;
                    if (localname == "Window" || localname == "Door")
                    {
                        m_SurfaceType = localname;
                        //leave curSurfaceID as it is;--> front applies also to doors, windows
                        if (BoundedBy.m_LodXOpenings[3] == null)
                        {
                            BoundedBy.m_LodXOpenings[3] = new List<LodXObject>();
                        }
                        
                        newObject = new LodXObject(curObject, qname, attrs, m_bSaveOtherTags, m_SurfaceType, curSurfaceID);
                        BoundedBy.m_LodXOpenings[3].Add(newObject);
                        m_curLodXOpening = newObject;
                    }
                    else
                    {
                        // Pre-objects are saved only once per current object, before its first
                        // geometry element.
                        if (m_curObject.PreObjects == null)
                        {
                            SaveCurrentPreObjects();
                        }

                        // The fourth character is the level digit: "lod2Solid" gives i = 1, which
                        // indexes LOD and the per-level arrays.
                        int i = (int.Parse(localname.Substring(3, 1)) - 1);
                        m_Model.LOD[i] = true;
                        if (BoundedBy.m_LodXOpenings[i] != null)
                        {
                            newObject = m_curLodXOpening;
                        }
                        else
                        {
                            // Outside openings, every geometry element of one level shares a
                            // single LodXObject; only the first element creates it.
                            if (BoundedBy.m_LodXObject[i] == null)
                            {
                                // Without a surface type the level name is used, e.g. "lod3" for i
                                // = 2; without a surface id the object gets a null id.
                                string sGmlType = curSurfaceType ?? "lod" + (i + 1);
                                string sID = curSurfaceID == null ? null : curSurfaceID + "_" + localname + "_" + GetSurfaceIDUsageCounter();

                                newObject = new LodXObject(curObject, qname, attrs, m_bSaveOtherTags, sGmlType, sID);
                                BoundedBy.m_LodXObject[i] = newObject;
                            }
                            else
                            {
                                newObject = BoundedBy.m_LodXObject[i];
                            }
                        }
                        // Points the shared handler at this object, with this handler as parent
                        // and qname as the end tag, before returning it.
                        m_LodXHandler.resetHandler(this, newObject, qname);
                        return m_LodXHandler;
                    }
                    break;
            }
            return base.StartElement(uri, localname, qname, attrs);
        }

        /// <summary>
        /// Clears the opening and the surface type for the next bounding element, while the surface
        /// id and its counter are kept.
        /// </summary>
        public override void resetHandler(SimpleGMLHandler newParent, SimpleGMLObject newObject, string qNameForEnd)
        {
            m_curLodXOpening = null;
            m_SurfaceType = null;
            base.resetHandler(newParent, newObject, qNameForEnd);
        }
        #endregion
    }
}
