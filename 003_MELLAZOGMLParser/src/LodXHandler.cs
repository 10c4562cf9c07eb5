/*
 * Parses the content of one level-of-detail geometry element. Each surfaceMember becomes a
 * SurfaceMember that is added to the current LodXObject and parsed by one reused
 * SurfaceMemberHandler; other elements go to the base class. Surfaces get ids derived from the
 * object's id and a counter that restarts on each reset.
 */
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{
    internal class LodXHandler : SimpleGMLHandler
    {
        protected readonly SurfaceMemberHandler m_SurfaceMemberHandler;
        private int m_iCurSurfaceIDUsage;

        public LodXHandler(GMLStatistics gMLStatistics, CityModel model, IGMLParserChunkReceiver receiver, ISaveXMLSwitcher switcher, bool bSaveOtherTags)
                : base(model, receiver, null, bSaveOtherTags)
        {
            m_SurfaceMemberHandler = new SurfaceMemberHandler(gMLStatistics, model, receiver, switcher, bSaveOtherTags);
        }

        private int GetSurfaceIDUsageCounter()
        {
            // Pre-increment, so the first surface of an object gets suffix 1.
            return ++m_iCurSurfaceIDUsage;
        }

        public LodXObject CurLodXObject
        {
            get { return m_curObject as LodXObject; }
        }

        public override void resetHandler(SimpleGMLHandler newParent, SimpleGMLObject newObject, string qNameForEnd)
        {
            // Restarting the counter per object keeps surface numbering local to each LodXObject.
            m_iCurSurfaceIDUsage = 0;
            base.resetHandler(newParent, newObject, qNameForEnd);
        }

        public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
        {
            switch (localname)
            {
                case "surfaceMember":
                {
                    // The content before the first surfaceMember is saved only once, while
                    // PreObjects is still null.
                    if (m_curObject.PreObjects == null)
                    {
                        SaveCurrentPreObjects();
                    }
                    string objType = CurLodXObject.ObjectType;
                    // With ObjectID "B1" the surfaces get "B1_1", "B1_2" and so on; with a null
                    // ObjectID the id is null and the counter does not advance.
                    string surfaceId = CurLodXObject.ObjectID == null ? null : CurLodXObject.ObjectID + "_" + GetSurfaceIDUsageCounter();
                    var surface = new SurfaceMember(curObject, qname, attrs, m_bSaveOtherTags, objType, surfaceId);

                    CurLodXObject.Surfaces.Add(surface);
                    m_SurfaceMemberHandler.resetHandler(this, surface, qname);
                    return m_SurfaceMemberHandler;
                }
                default:
                    return base.StartElement(uri, localname, qname, attrs);
            }
        }
    }
}
