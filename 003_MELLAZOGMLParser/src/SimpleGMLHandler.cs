/*
 * Base for GML handlers that turn SAX events into one object at a time, kept with the qname whose
 * end tag closes it. StartElement returns the handler for the following events, here always
 * itself. With bSaveOtherTags, other start tags, text and end tags are written back as XML into
 * m_XMLBuffer. SaveCurrentPreObjects and SaveCurrentPostObjects move that text into the object and
 * restart the buffer. On the closing tag, EndElement stores the post text, notifies the parent
 * handler through OnChildParsed and clears the current object.
 */
using System.Text;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{ 
	abstract class SimpleGMLHandler
	{
        protected internal readonly ISaveXMLSwitcher m_Switcher;
        protected internal readonly CityModel m_Model;
        protected internal readonly IGMLParserChunkReceiver m_ParserChunkReceiver;

        protected readonly bool m_bSaveOtherTags;

        protected SimpleGMLObject m_curObject;
        protected string m_curQName;
        protected SimpleGMLHandler m_ParentHandler;
        protected StringBuilder m_XMLBuffer;

        /// <summary>
        /// Private, so derived handlers must use the public constructor that sets the readonly
        /// fields.
        /// </summary>
        SimpleGMLHandler()
        {
        }

        public SimpleGMLHandler(CityModel model, IGMLParserChunkReceiver receiver, ISaveXMLSwitcher switcher, bool bSaveOtherTags)
        {
            m_Model = model;
            m_ParserChunkReceiver = receiver;
            m_XMLBuffer = new StringBuilder();
            m_Switcher = switcher;
            m_bSaveOtherTags = bSaveOtherTags;
        }

        public SimpleGMLHandler ParentHandler
        {
            get { return m_ParentHandler; }
        }

        public StringBuilder XMLBuffer
        {
            get { return m_XMLBuffer; }
        }

        public SimpleGMLObject curObject
        {
            get { return m_curObject; }
        }

        /// <summary>
        /// Lets one handler instance be reused for a new object; the buffer is replaced only when
        /// tags are being saved.
        /// </summary>
        public virtual void resetHandler(SimpleGMLHandler newParent, SimpleGMLObject newObject, string qNameForEnd)
        {
            m_ParentHandler = newParent;
            m_curObject = newObject;
            m_curQName = qNameForEnd;
            if (m_bSaveOtherTags)
            {
                m_XMLBuffer = new StringBuilder();
            }
        }

        public void SaveCurrentPreObjects()
        {
            if (m_bSaveOtherTags)
            {
                m_curObject.PreObjects = m_XMLBuffer.ToString();
                m_XMLBuffer = new StringBuilder();
            }
        }

        public void SaveCurrentPostObjects()
        {
            if (m_bSaveOtherTags)
            {
                m_curObject.PostObjects = m_XMLBuffer.ToString();
                m_XMLBuffer = new StringBuilder();
            }
        }

        public virtual SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
        {
            if (m_bSaveOtherTags)
            {
                // Tags with the same qname as the closing one are not copied, which keeps the
                // object's own opening tag out of the buffer.
                if (qname != m_curQName)
                {
                    SimpleGMLHandler.AddStartElementToBuffer(m_XMLBuffer, uri, localname, qname, attrs);
                }
            }
            return this;
        }

        protected static void AddStartElementToBuffer(StringBuilder sb, string uri, string localname, string qname, IAttributes attrs)
        {
            sb.Append("<");
            sb.Append(qname);
            var strAttrs = saveAttributes(attrs);
            if (strAttrs != null)
            {
                sb.Append(strAttrs);
            }
            sb.Append(">");
        }

        protected static void AddCharsToBuffer(StringBuilder sb, char[] chars, int start, int length)
        {
            // Text is XML-escaped, so a<b&c becomes a&lt;b&amp;c and the buffer stays well-formed.
            sb.Append(System.Security.SecurityElement.Escape(new string(chars, start, length)));
        }

        protected static void AddEndElementToBuffer(StringBuilder sb, string uri, string localname, string qname)
        {
            // Only qname is written; uri and localname are not used.
            sb.Append("</");
            sb.Append(qname);
            sb.Append(">");
        }


        /// <summary>
        /// Values are escaped for XML, so quotes or ampersands inside a value stay valid markup.
        /// A null or empty collection gives null, so no leading space is
        /// added.
        /// </summary>
        public static string saveAttributes(IAttributes attrs)
        {
            if (attrs == null || attrs.Length == 0)
            {
                return null;
            }
            var sbAttrs = new StringBuilder(100);
            for (var i = 0; i < attrs.Length; i++)
            {
                // Attribute holen            
                sbAttrs.Append(" ");
                // Example: one attribute gml:id with value x yields gml:id="x" after a leading
                // space.
                sbAttrs.Append(attrs.GetQName(i) + "=\"" + System.Security.SecurityElement.Escape(attrs.GetValue(i)) + "\"");
            }
            return sbAttrs.ToString();
        }

        /// <summary>
        /// Returns true only for the end tag matching m_curQName, telling the caller this handler's
        /// object is finished; any other end tag is buffered and returns false.
        /// </summary>
        public virtual bool EndElement(string uri, string localname, string qname)
        {
            if (qname == m_curQName)
            {
                if (m_bSaveOtherTags)
                {
                    // Done before the parent callback so the parent already sees PostObjects;
                    // m_curObject is cleared only afterwards so the parent can still read
                    // curObject.
                    SaveCurrentPostObjects();
                }
                if (m_ParentHandler != null)
                {
                    m_ParentHandler.OnChildParsed(this);
                }
                if (!m_bSaveOtherTags)
                {
                    m_curObject.PreObjects = null;
                    m_curObject.PostObjects = null;
                }
                m_curObject = null;
                return true;
            }
            if (m_bSaveOtherTags)
            {
                AddEndElementToBuffer(m_XMLBuffer, uri, localname, qname);
            }
            return false;
        }
        public virtual void Characters(char[] chars, int start, int length)
        {
            if (m_bSaveOtherTags)
            {
                AddCharsToBuffer(m_XMLBuffer, chars, start, length);
            }
        }
        /// <summary>
        /// Called by a child handler when its object is complete; empty here, for handlers that do
        /// not collect children.
        /// </summary>
        public virtual void OnChildParsed(SimpleGMLHandler child)
        {
        }
    }
}
