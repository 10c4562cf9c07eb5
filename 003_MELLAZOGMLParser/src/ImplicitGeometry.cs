/*
 * Holds the values parsed from a GML implicit geometry on top of a SimpleGMLObject: level of
 * detail, transformation matrix, MIME type, library object, reference point, a prototype flag and
 * the xlink that names a prototype. Serialize always throws NotImplementedException.
 */
using Org.System.Xml.Sax;
using MelnoNo.Shared.Common_Interfaces;
using System.IO;
using System;

namespace MELLAZO.GMLParser
{
    public class ImplicitGeometry : SimpleGMLObject
    {
        public ImplicitGeometry(SimpleGMLObject parent, string qname, IAttributes attrs, bool bHasSimpleObjects) : base(parent, qname, attrs, bHasSimpleObjects)
        {
        }

        public int Lod { get; internal set; }
        public decimal[] transformationMatrix { get; internal set; }
        public string mimeType { get; internal set; }
        public string libraryObject { get; internal set; }
        public IVertex ReferencePoint { get; internal set; }
        public bool IsPrototype { get; set; }
        public string ImplicitXLink { get; internal set; }

        public override void Serialize(TextWriter write)
        {
            throw new NotImplementedException("ImplicitGeometry.Serialize(TextWriter");
        }
    }
}
