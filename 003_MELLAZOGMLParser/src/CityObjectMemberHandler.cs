/*
 * Handles the children of one cityObjectMember element in a SAX-style chain. Each handler returns
 * the handler that receives the following events. For a recognised child, StartElement creates the
 * model object with the dummy cityObjectMember as parent, adds it to the model's city objects,
 * resets the matching sub-handler and returns it. Building-like types and ReliefFeature go to
 * their handlers only when the matching read flag is set; otherwise a NullHandler consumes them.
 * Unrecognised children are counted as warnings and skipped by returning this handler in an
 * ignoring state. EndElement returns true once cityObjectMember itself closes.
 */
using System;
using Org.System.Xml.Sax;
using MELLAZO.GMLParser.Handler;
using MELLAZO.LorvaTo.Interfaces.Import;

namespace MELLAZO.GMLParser
{
    class CityObjectMemberHandler : SimpleGMLHandler
    {
        protected readonly CityObjectGroupHandler m_CityObjectGroupHandler;
        protected readonly Generic3DObjectHandler m_Generic3DObjectHandler;
        protected readonly ReliefFeatureHandler m_ReliefFeatureHandler;
        protected readonly NullHandler m_NullHandler;
        /// <summary>
        /// While true, character data is dropped and EndElement waits for the end tag of the
        /// element recorded in m_IgnoredQName.
        /// </summary>
        protected bool m_bIgnoring;
        protected string m_IgnoredQName;
        protected readonly GMLStatistics m_GMLStatistics;
        protected readonly bool m_bReadBuildings;
        protected readonly bool m_bReadTIN;

        public CityObjectMemberHandler(GMLStatistics GMLStatistics, CityModel model, IGMLParserChunkReceiver receiver, IMetaDataReceiver metaReceiver, 
            ISaveXMLSwitcher switcher, bool bReadBuildings, bool bReadTIN, bool bSaveOtherTags) :
            base(model, receiver, switcher, bSaveOtherTags)
        {
            m_GMLStatistics = GMLStatistics;
            m_Generic3DObjectHandler = new Generic3DObjectHandler(GMLStatistics, model, receiver, metaReceiver, switcher, bSaveOtherTags);
            m_CityObjectGroupHandler = new CityObjectGroupHandler(GMLStatistics, model, receiver, metaReceiver, switcher, bSaveOtherTags);
            m_ReliefFeatureHandler = new ReliefFeatureHandler(GMLStatistics, model, receiver, switcher, bSaveOtherTags);
            m_NullHandler = new NullHandler(model, receiver, switcher, bSaveOtherTags);
            // Dummy parent that every object created here is attached to.
            m_curObject = new AbstractGMLDummy(m_Model, "cityObjectMember", null, bSaveOtherTags);
            m_bReadBuildings = bReadBuildings;
            m_bReadTIN = bReadTIN;
        }

        public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
        {

            // Every name in Implemented3DObjects must also appear in the switch below. A name
            // listed there but missing from the switch throws NotImplementedException when
            // building reading is on.
            if (Generic3DObjectHandler.Implemented3DObjects.Contains(localname))
            {
                if (m_bReadBuildings)
                {
                    switch (localname)
                    {
                        case "Building":
                        case "SolitaryVegetationObject":
                        case "GenericCityObject":
                        case "Road":
                        case "PlantCover":
                        case "LandUse":
                        case "CityFurniture":
                        case "WaterBody":
                            Generic3DObject g = new Generic3DObject(m_curObject, qname, attrs, m_bSaveOtherTags);
                            m_Model.AddToCityObjects(g);
                            m_Generic3DObjectHandler.resetHandler(this, g, qname);
                            // Raw XML saving is switched on for these objects; for ReliefFeature
                            // below it is switched off.
                            m_Switcher.SaveXML(true);
                            return m_Generic3DObjectHandler;
                        default:
                            throw new NotImplementedException(qname + " ist falsch implementiert");
                    }
                }
                else
                {
                    // dummy
                    NullObject n = new NullObject(m_curObject, qname, attrs, m_bSaveOtherTags);
                    // The NullObject is not added to the model, so the skipped element never
                    // reaches CityObjects.
                    m_NullHandler.resetHandler(this, n, qname);
                    return m_NullHandler;
                }
            }

            // Groups are read whatever the two read flags are, and the switcher is left unchanged.
            if (localname == "CityObjectGroup")
            {
                CityObjectGroup g = new CityObjectGroup(m_curObject, qname, attrs, m_bSaveOtherTags);
                m_Model.AddToCityObjects(g);
                m_CityObjectGroupHandler.resetHandler(this, g, qname);
                return m_CityObjectGroupHandler;
            }
            else if (localname == "ReliefFeature")
            {
                if (m_bReadTIN)
                {
                    ReliefFeature r = new ReliefFeature(m_curObject, qname, attrs, m_bSaveOtherTags);
                    m_Model.AddToCityObjects(r);
                    m_ReliefFeatureHandler.resetHandler(this, r, qname);
                    m_Switcher.SaveXML(false);
                    return m_ReliefFeatureHandler;
                }
                else
                {
                    // dummy
                    NullObject n = new NullObject(m_curObject, qname, attrs, m_bSaveOtherTags);
                    m_NullHandler.resetHandler(this, n, qname);
                    return m_NullHandler;
                }
            }
            else
            {
                // Only the first unknown element of a run is counted and recorded. Nested start
                // tags seen while ignoring do not add warnings or change the recorded name. The
                // count is keyed by the full warning text, so two separate unknown "x:Foo"
                // children leave the value 2 under that text.
                if (!m_bIgnoring)
                {
                    string text = "Warning: cityObjectMember \"" + qname + "\" was ignored";
                    if (!m_GMLStatistics.Warnings.ContainsKey(text))
                    {
                        m_GMLStatistics.Warnings.Add(text,1);
                    }
                    else
                    {
                        m_GMLStatistics.Warnings[text] += 1;
                    }
                    m_IgnoredQName = qname;
                }
                m_bIgnoring = true;
                return this;
            }
        }

        /// <summary>
        /// Returning true tells the caller this handler is finished. Outside the ignoring state,
        /// any end tag other than cityObjectMember throws. While ignoring, it returns false, and
        /// the state ends when the recorded qname closes.
        /// </summary>
        public override bool EndElement(string uri, string localname, string qname)
        {
            if (!m_bIgnoring)
            {
                if (localname != "cityObjectMember")
                {
                    throw new Exception("Unexpected token during parsing: " + localname);
                }

                return true;
            }
            else if (qname == m_IgnoredQName)
            {
                m_bIgnoring = false;
                m_IgnoredQName = null;
            }

            return false;
        }

        /// <summary>
        /// Keeps text inside skipped elements out of the base handler's buffer.
        /// </summary>
        public override void Characters(char[] chars, int start, int length)
        {
            if (!m_bIgnoring)
            {
                base.Characters(chars, start, length);
            }
        }
    }
}
