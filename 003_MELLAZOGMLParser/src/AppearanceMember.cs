/*
 * Holds one appearance element: a theme name that defaults to "NoTheme" and the surface data
 * members parsed under it. Parser code feeds members in through AddToSurfaceDataMembers. For an
 * appearance that is not local and has a chunk receiver, that method may trim the previous member
 * and flushes the list once it reaches the receiver's chunk size. A flush fills appearance into
 * the model's Generic3DObjects and hands the city objects to the receiver, then hands over this
 * appearance. Serialize writes back the stored text wrapped in appearanceMember tags.
 */
using System.IO;
using MELLAZO.GMLParser.Handler;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{
    using MelnoNo.Shared.Common_Classes;
    using System;
    using System.Collections.Generic;
    using MELLAZO.LorvaTo.Interfaces.Import;

    public class AppearanceMember : SimpleGMLObject
    {
        public const string StandardTheme = "NoTheme";
        protected string m_Theme;
        protected readonly List<SurfaceDataMember> m_SurfaceDataMembers;

        /// <summary>
        /// Linear search that returns the first appearance whose theme equals key by string
        /// equality. On an empty list or no match, value is null and the result is false.
        /// </summary>
        public static bool TryGetValue(List<AppearanceMember> appearance, string key, out AppearanceMember value)
        {
            foreach (AppearanceMember o in appearance)
            {
                if (o.m_Theme == key)
                {
                    value = o;
                    return true;
                }
            }
            value = null;
            return false;
        }



        public AppearanceMember(SimpleGMLObject parent, string qname, IAttributes attrs, bool bHasSimpleObjects)
            : base(parent, qname, attrs, bHasSimpleObjects)
        {
            m_SurfaceDataMembers = new List<SurfaceDataMember>();
            m_Theme = StandardTheme;
        }

        public string Theme
        {
            get { return m_Theme; }
            set { m_Theme = value; }
        }

        public List<SurfaceDataMember> SurfaceDataMembers
        {
            get
            {
                return m_SurfaceDataMembers;
            }
        }

        /// <summary>
        /// The new item is always appended last, after any trimming and flushing. So the trimming
        /// and flushing act only on members added by earlier calls.
        /// </summary>
        internal void AddToSurfaceDataMembers(SimpleGMLHandler parent, SurfaceDataMember data, bool bLocalAppearanceMember)
        {
            if (!bLocalAppearanceMember && parent.m_ParserChunkReceiver != null)
            {
                // When only terrain textures are wanted, the previously added member loses its
                // material and texture. It is dropped entirely unless it holds a georeferenced
                // texture. The member being added now stays untouched until the next call.
                if (parent.m_ParserChunkReceiver.OnlyParseSurfaceDataMemberWithTerrainTexture && SurfaceDataMembers.Count > 0)
                {
                    SurfaceDataMember o = SurfaceDataMembers[SurfaceDataMembers.Count - 1];
                    if (o.HasMaterial())
                    {
                        o.m_Material = null;
                    }
                    if (o.HasTexture())
                    {
                        o.m_Texture = null;
                    }
                    if (!o.HasMaterial() && !o.HasTexture() && !o.HasGeoReferencedTexture())
                    {
                        SurfaceDataMembers.RemoveAt(SurfaceDataMembers.Count - 1);
                    }
                }

                // Equality is tested before the add, so the list grows to the chunk size and the
                // following call flushes it. With a chunk size of 1, the second call hands over
                // the first member, and the list then holds only the new one. A member removed by
                // the trimming above does not count toward the size.
                if (SurfaceDataMembers.Count == parent.m_ParserChunkReceiver.AppearanceChunkSize)
                {
                    // City objects parsed so far get their appearance filled and are handed to the
                    // receiver before the appearance chunk. The model's list is then cleared, so
                    // each object is delivered once.
                    if (parent.m_Model.CityObjects.Count > 0)
                    {
                        if (parent.m_Model.m_AppearanceDataProvider != null)
                        {
                            foreach (CityObjectMember g in parent.m_Model.CityObjects)
                            {
                                if (g is Generic3DObject)
                                {
                                    ((Generic3DObject)g).FillAppearanceMember(parent.m_Model, parent.m_Model.m_AppearanceDataProvider);
                                }
                            }
                        }
                        parent.m_ParserChunkReceiver.OnCityObjectMemberChunkParsed(parent.m_Model, parent.m_Model.CityObjects);
                        parent.m_Model.CityObjects.Clear();
                    }
                    parent.m_ParserChunkReceiver.OnAppearanceChunkParsed(this);
                    // This clears the same list the receiver just saw through SurfaceDataMembers.
                    // A receiver that keeps this object must read what it needs during the
                    // callback.
                    SurfaceDataMembers.Clear();
                }
            }
            SurfaceDataMembers.Add(data);
        }

        /// <summary>
        /// Throws GMLParserException when no simple objects were kept during parsing. Otherwise it
        /// writes PostObjects verbatim between the tags, followed by a newline.
        /// </summary>
        public override void Serialize(TextWriter write)
        {
            if (this.HasSimpleObjects == false)
            {
                throw new GMLParserException("Object can not be serialized. There are no objects saved");
            }
            write.Write("<appearanceMember>");
            write.Write(PostObjects);
            write.Write("</appearanceMember>\n");
        }
    }
}
