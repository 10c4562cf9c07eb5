using Org.System.Xml.Sax;
using System;
using System.Text;
using System.IO;

namespace MELLAZO.GMLParser
{
    /// <summary>
    /// Basisklasse für GML-Objekte, die geparst werden, jedoch keine Geometrieobjekte sind.
    /// </summary>
    public abstract class SimpleGMLObject
    {
        /// <summary>
        /// Überbleibsel von GML-Schmu
        /// </summary>
        protected string m_Attributes;
        private readonly bool m_bHasSimpleObjects;

        // Überbleibsel von GML-Schmu
        private readonly SimpleGMLObject m_Parent;
        /// <summary>
        /// zum Debuggen
        /// </summary>
        private string m_sPostObjects;
        /// <summary>
        /// zum Debuggen
        /// </summary>
        private string m_sPreObjects;
        /// <summary>
        /// QName für das GML-XML
        /// </summary>
        protected string m_sQName;

        /// <summary>
        /// Attributes
        /// </summary>
        public string Attributes
        {
            get { return m_Attributes; }
        }
        
        /// <summary>
        /// qualifizierter Name
        /// </summary>
        public string QName
        {
            get { return m_sQName; }
        }

        /// <summary>
        /// alle Klassen, die XML-GML ausgeben vor hier aus
        /// </summary>
        public string PreObjects
        {
            get { return m_sPreObjects; }
            set { m_sPreObjects = value; }
        }

        /// <summary>
        /// alle Klassen, die XML-GML ausgeben nach hier aus
        /// </summary>
        public string PostObjects
        {
            get { return m_sPostObjects; }
            set { m_sPostObjects = value; }
        }

        internal SimpleGMLObject Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Hilfsproperty: hat das Objekt selbst SimpleObjects?
        /// </summary>
        public bool HasSimpleObjects
        {
            get { return m_bHasSimpleObjects; }
        }

        /// <summary>
        /// SimpleGMLObject-Konstruktor ohne Vererbung
        /// </summary>
        /// <param name="parent">Parent in der Vererbung (z.B. eine Geometriefläche (polygon)</param>
        /// <param name="qname">Name des XML-Objekts für die Ausgabe (Serialisieren)</param>
        /// <param name="attrs">Attribute für die Ausgabe (Serialisieren)</param>
        /// <param name="bHasSimpleObjects">noch nicht genutzt</param>
        public SimpleGMLObject(SimpleGMLObject parent, string qname, IAttributes attrs,bool bHasSimpleObjects)
        {
            m_sQName = qname;

            // Attributes are kept as one string ready for output, e.g. ' gml:id="a"', or null when
            // there are none.
            m_Attributes = saveAttributes(attrs);

            m_Parent = parent;
            m_bHasSimpleObjects = bHasSimpleObjects;
            // Passing true always throws, so every object that is constructed has HasSimpleObjects
            // false and Pre- and PostObjects stay empty.
            if (bHasSimpleObjects)
            {
              throw new System.NotImplementedException("SimpleObjects sind nicht implementiert. Es ist also kein Verlass auf Pre- und PostObjects! Was ist zu tun? Parse mit bSaveOtherTags = false");
            }
        }

        /// <summary>
        /// Serialisierer.
        /// </summary>
        /// <param name="write"></param>
        public abstract void Serialize(TextWriter write);

        /// <summary>
        /// Exception
        /// </summary>
        public class SimpleObjectException : Exception
        {
            /// <param name="message">message</param>
            public SimpleObjectException(string message) : base(message)
            {
            }
            /// <overloads>
            /// Ctor
            /// </overloads>
            /// <summary>
            /// Konstruktor
            /// </summary>
            public SimpleObjectException() : base()
            {
            }
        }

        /// <summary>
        /// Attribute als XML-String
        /// </summary>
        protected static string saveAttributes(IAttributes attrs)
        {
            // Same format as in the SAX handler: each attribute is a leading space plus
            // qname="value", values escaped for XML; null when there are no attributes.
            if (attrs == null || attrs.Length == 0)
            {
                return null;
            }
            StringBuilder ret = new StringBuilder(100);
            for (int i = 0; i < attrs.Length; i++)
            {
                ret.Append(" ");
                ret.Append(attrs.GetQName(i) + "=\"" + System.Security.SecurityElement.Escape(attrs.GetValue(i)) + "\"");
            }
            return ret.ToString();
        }

        /// <summary>
        /// Hilfsmethode, um in das XML die Kinder (SimpleGMLObjects) zu schachteln.
        /// nicht genutzt (s. HasSimpleObjects)
        /// </summary>
        public virtual void InnerObjectIsParsed()
        {
        }
    }
}
