/*
 * Handles the top level of a city model during SAX parsing and counts each start element it
 * receives in the shared statistics. Each cityObjectMember goes to one CityObjectMemberHandler and
 * each appearance or appearanceMember goes to one AppearanceMemberHandler; both are built once and
 * reused for every member. Any other element is passed to the base class with the model as current
 * object. Text inside name and description is collected in one buffer and stored on the model when
 * that element closes.
 */
using System.Collections.Generic;
using System.Text;
using MELLAZO.LorvaTo.Interfaces.Import;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{
    internal class CityModelHandler : SimpleGMLHandler
    {
        protected readonly IAppearanceDataProvider m_AppearanceDataProvider;
        protected readonly AppearanceMemberHandler m_AppearanceMemberHandler;
        /// <summary>
        /// Shared by name and description, and emptied after each of them closes, so one element's
        /// text never carries into the next.
        /// </summary>
        protected readonly StringBuilder m_CharBuffer;
        protected readonly CityObjectMemberHandler m_CityObjectMemberHandler;
        protected bool m_bParsingDescription;
        protected bool m_bParsingName = false;

        protected readonly GMLStatistics m_GMLStatistics;

        protected bool ReadBuildings { get; set; }
        protected bool ReadTIN       { get; set; }

        public CityModelHandler(GMLStatistics statistics, CityModel model, ISaveXMLSwitcher switcher, IGMLParserChunkReceiver receiver, IMetaDataReceiver metaReceiver, IAppearanceDataProvider appearanceDataProvider, bool bReadBuildings, bool bReadTIN, bool bSaveOtherTags)
                :
                        base(model, receiver, null, bSaveOtherTags)
        {
            m_GMLStatistics = statistics;
            m_CharBuffer = new StringBuilder();
            m_AppearanceDataProvider = appearanceDataProvider;
            // The member handler is reset once here, with this handler as parent and its own
            // current object, so it can be returned for every cityObjectMember without a further
            // reset.
            m_CityObjectMemberHandler = new CityObjectMemberHandler(statistics, model, receiver, metaReceiver, switcher, bReadBuildings, bReadTIN, bSaveOtherTags);
            m_CityObjectMemberHandler.resetHandler(this, m_CityObjectMemberHandler.curObject, m_CityObjectMemberHandler.curObject.QName);
            m_AppearanceMemberHandler = new AppearanceMemberHandler(statistics, model, receiver, false, bSaveOtherTags);
            // The model is the current object, so base-class handling of other elements and the
            // casts in EndElement act on the model.
            m_curObject = m_Model;
        }

        public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
        {
            // Counted before routing, so cityObjectMember and appearance elements are included, as
            // well as name, description and other elements.
            m_GMLStatistics.TopLevelElements++;
            switch (localname)
            {
                case "name":
                {
                    m_bParsingName = true;
                    base.StartElement(uri, localname, qname, attrs);
                    return this;
                }
                case "description":
                {
                    m_bParsingDescription = true;
                    base.StartElement(uri, localname, qname, attrs);
                    return this;
                }
                case "cityObjectMember":
                {
                    // Returned without a reset; it relies on the reset done in the constructor.
                    return m_CityObjectMemberHandler;
                }
                case "appearanceMember":
                case "appearance":
                {
                    // The list is created on first use, so it stays null for a model without
                    // appearance elements.
                    if (m_Model.m_AppearanceMembers == null)
                    {
                        m_Model.m_AppearanceMembers = new List<AppearanceMember>();
                    }

                    AppearanceMember tmpMember;
                    // Every appearance element reuses the member that TryGetValue finds for
                    // "NoTheme"; only when none is found is a new member built from this element's
                    // name and attributes and added.
                    if (!AppearanceMember.TryGetValue(m_Model.m_AppearanceMembers, "NoTheme", out tmpMember))
                    {
                        tmpMember = new AppearanceMember(curObject, qname, attrs, m_bSaveOtherTags);
                        m_Model.m_AppearanceMembers.Add(tmpMember);
                    }
                    // Reset on each appearance element so the shared handler fills the chosen
                    // member and reports back to this handler.
                    m_AppearanceMemberHandler.resetHandler(this, tmpMember, qname);
                    return m_AppearanceMemberHandler;
                }
                default:
                {
                    base.StartElement(uri, localname, qname, attrs);
                    return this;
                }
            }
        }

        public override bool EndElement(string uri, string localname, string qname)
        {
            switch (localname)
            {
                case "name":
                {
                    m_bParsingName = false;
                    (m_curObject as CityModel).Name = m_CharBuffer.ToString();
                    m_CharBuffer.Remove(0, m_CharBuffer.Length);
                    break;
                }
                case "description":
                {
                    m_bParsingDescription = false;
                    (m_curObject as CityModel).Description = m_CharBuffer.ToString();
                    m_CharBuffer.Remove(0, m_CharBuffer.Length);
                    break;
                }
            }
            // The base class still gets name and description end tags after their text is stored.
            return base.EndElement(uri, localname, qname);
        }

        public override void Characters(char[] chars, int start, int length)
        {
            // Only name and description text is buffered; all text is still passed to the base
            // class.
            if (m_bParsingName || m_bParsingDescription)
            {
                m_CharBuffer.Append(chars, start, length);
            }
            base.Characters(chars, start, length);
        }
    }
}
