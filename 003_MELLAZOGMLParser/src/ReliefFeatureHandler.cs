/*
 * Reads relief-feature TIN content from SAX events on top of SimpleGMLHandler. The start and end
 * tags of lod, Triangle and posList set and clear bits in m_ReliefFeatureBitMask. Characters keeps
 * text in m_CharBuffer only while lod or posList is open, and at their end tags the text becomes
 * the level of detail or one triangle of the current ReliefFeature. Past TIN_FLUSH_SIZE triangles,
 * collection moves on to a fresh ReliefFeature.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Org.System.Xml.Sax;

using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.GMLParser
{
    class ReliefFeatureHandler : SimpleGMLHandler
    {
        protected readonly StringBuilder m_CharBuffer;
        /// <summary>
        /// The check is strictly greater, so DoTINFlush runs once a feature reaches 10001
        /// triangles.
        /// </summary>
        public const int TIN_FLUSH_SIZE = 10000;

        protected uint EMPTYRELIEFFEATURE;

        /// <summary>
        /// The flags are distinct powers of two, so each can be set with |= and cleared with &amp;=
        /// ~ without touching the others.
        /// </summary>
        protected uint POS = 0x00000002;
        protected uint POSLIST = 0x00000004;
        protected uint TRIANGLE = 0x00000001;
        protected uint LOD = 0x00000008;
        protected uint m_ReliefFeatureBitMask;
        protected readonly GMLStatistics m_GMLStatistics;

        public ReliefFeatureHandler(GMLStatistics gMLStatistics, CityModel model, IGMLParserChunkReceiver receiver, ISaveXMLSwitcher switcher, bool bSaveOtherTags) :
            base(model, receiver, null, bSaveOtherTags)
        {
            m_GMLStatistics = gMLStatistics;
            m_CharBuffer = new StringBuilder();
        }
        public ReliefFeature CurReliefFeature { get { return m_curObject as ReliefFeature; }
            set { m_curObject = value; }
        }

        public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
        {
            switch (localname)
            {
                case "lod":
                    m_ReliefFeatureBitMask |= LOD;
                    break;
                case "Triangle":
                    m_ReliefFeatureBitMask |= TRIANGLE;
                    break;
                case "posList":
                    m_ReliefFeatureBitMask |= POSLIST;
                    break;
                case "pos":
                    // Only posList coordinates are handled; a pos element stops parsing with
                    // NotImplementedException.
                    throw new NotImplementedException("pos ist für ReliefFeature nicht implementiert. Nur posList");
                default:
                    break;
            }
            return base.StartElement(uri, localname, qname, attrs);
        }
        public override bool EndElement(string uri, string localname, string qname)
        {
            switch (localname)
            {
                case "lod":
                    m_ReliefFeatureBitMask &= ~LOD;
                    {
                        // The buffer is emptied before parsing so the next lod or posList starts
                        // clean; int.Parse throws on empty or non-integer text.
                        var strVal = m_CharBuffer.ToString();
                        m_CharBuffer.Remove(0, m_CharBuffer.Length);
                        CurReliefFeature.m_Lod = int.Parse(strVal);
                    }
                    break;
                case "Triangle": m_ReliefFeatureBitMask &= ~TRIANGLE;
                    break;
                case "posList":
                    {
                        m_ReliefFeatureBitMask &= ~POSLIST;
                        var strVal = m_CharBuffer.ToString();
                        m_CharBuffer.Remove(0, m_CharBuffer.Length);
                        decimal[] decimals;
                        Tools.GetDecimals(strVal, out decimals, true);
                        // Equivalent to a length of exactly 9, meaning three points with no
                        // repeated closing point; each occurrence increments this warning's count
                        // in the statistics.
                        if (decimals.Length != 12 && decimals.Length == 9)
                        {
                            var txt = "posList in Triangle has not 12, but 9 coordinates. Possibly not closed";
                            if (!m_GMLStatistics.Warnings.ContainsKey(txt))
                            {
                                m_GMLStatistics.Warnings.Add(txt, 1);
                            }
                            else
                            {
                                m_GMLStatistics.Warnings[txt]++;
                            }
                        }
                        // Only the first three points are used, so with 12 values the closing
                        // fourth point is dropped. Example: {0,0,0, 1,0,0, 0,1,0, 0,0,0} gives
                        // (0,0,0), (1,0,0), (0,1,0). Any other count adds no triangle and no
                        // warning.
                        if (decimals.Length == 12 || decimals.Length == 9)
                        {
                            var vertices = new IVertex[3];
                            for (var i = 0; i < 3; i++)
                            {
                                var x = decimals[(3 * i) + 0];
                                var y = decimals[(3 * i) + 1];
                                var z = decimals[(3 * i) + 2];
                                vertices[i] = new GeoVector3(x, y, z);
                            }
                            CurReliefFeature.Triangles.Add(vertices);
                        }
                        // Runs after every posList, even one that added no triangle.
                        if (CurReliefFeature.Triangles.Count > TIN_FLUSH_SIZE)
                        {
                            DoTINFlush();
                        }
                    }
                    break;
                default:
                    break;
            }
            return base.EndElement(uri, localname, qname);
        }
        public override void Characters(char[] chars, int start, int length)
        {
            if ((m_ReliefFeatureBitMask & POS) != 0)
            {
                m_CharBuffer.Append(chars, start, length);
            }
            if ((m_ReliefFeatureBitMask & POSLIST) != 0)
            {
                m_CharBuffer.Append(chars, start, length);
            }
            if ((m_ReliefFeatureBitMask & LOD) != 0)
            {
                m_CharBuffer.Append(chars, start, length);
            }
            base.Characters(chars, start, length);
        }

        /// <summary>
        /// Builds the next ReliefFeature from the current one's parent, qname, attributes, lod and
        /// id and adds it to the model's city objects. Through resetHandler it becomes the current
        /// object under the same parent handler and end qname, so later triangles go into it while
        /// the ones gathered so far stay in the previous object.
        /// </summary>
        void DoTINFlush()
        {
            var p = CurReliefFeature.Parent;
            var qn = CurReliefFeature.QName;
            var attrs = CurReliefFeature.Attributes;
            var rf = new ReliefFeature(p, qn, attrs, m_bSaveOtherTags);
            rf.m_Lod = CurReliefFeature.m_Lod;
            rf.m_ID = CurReliefFeature.m_ID;
            m_Model.AddToCityObjects(rf);
            resetHandler(this.ParentHandler, rf, qn);
        }
    }
}
