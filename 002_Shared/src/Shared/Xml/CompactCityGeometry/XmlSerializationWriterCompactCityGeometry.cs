#pragma warning disable 1591

namespace Shared.Xml.CompactCityGeometry {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.Collections;
    using System.Xml.Schema;
    using System.Collections.Generic;
    using System.Xml;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8762")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class XmlSerializationWriterCompactCityGeometry : System.Xml.Serialization.XmlSerializationWriter {
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        public void Write12_CompactCityGeometry(object o) {
            this.WriteStartDocument();
            if ((o == null)) {
                this.WriteEmptyTag(@"CompactCityGeometry", "");
                return;
            }
            this.TopLevelElement();
            this.Write11_CompactCityGeometry(@"CompactCityGeometry", "", ((global::Shared.XML.CompactCityGeometry)(o)), false, false);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        private void Write11_CompactCityGeometry(string n, string ns, global::Shared.XML.CompactCityGeometry o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                global::System.Type t = o.GetType();
                if ((t == typeof(global::Shared.XML.CompactCityGeometry)) == false) {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, ((global::Shared.XML.CompactCityGeometry)(o)), false, null);
            if ((needType == true)) {
                this.WriteXsiType(null, "");
            }
            this.WriteElementStringRaw(@"use32BitIndices", "", System.Xml.XmlConvert.ToString(((bool)(((global::Shared.XML.CompactCityGeometry)(o)).use32BitIndices))));
            this.Write10_TileList(@"TileList", "", ((global::Shared.XML.TileList)(((global::Shared.XML.CompactCityGeometry)(o)).TileList)), false, false);
            this.WriteEndElement(o);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        private void Write10_TileList(string n, string ns, global::Shared.XML.TileList o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                global::System.Type t = o.GetType();
                if ((t == typeof(global::Shared.XML.TileList)) == false) {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, ((global::Shared.XML.TileList)(o)), false, null);
            if ((needType == true)) {
                this.WriteXsiType(null, "");
            }
            this.WriteAttribute(@"tileXOffset", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.TileList)(o)).BlockIndexX))));
            this.WriteAttribute(@"tileZOffset", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.TileList)(o)).BlockIndexZ))));
            this.WriteAttribute(@"tileSize", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.TileList)(o)).BlockSize))));
            global::Shared.XML.CCGTile[] a = ((global::Shared.XML.CCGTile[])(((global::Shared.XML.TileList)(o)).CCGTile));
            if ((a != null)) {
                for (int i = 0; (i < a.Length); i++) {
                    this.Write9_CCGTile(@"Tile", "", ((global::Shared.XML.CCGTile)(a[i])), false, false);
                }
            }
            this.WriteEndElement(o);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        private void Write9_CCGTile(string n, string ns, global::Shared.XML.CCGTile o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                global::System.Type t = o.GetType();
                if ((t == typeof(global::Shared.XML.CCGTile)) == false) {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, ((global::Shared.XML.CCGTile)(o)), false, null);
            if ((needType == true)) {
                this.WriteXsiType(null, "");
            }
            this.WriteElementStringRaw(@"xIndex", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.CCGTile)(o)).IndexX))));
            this.WriteElementStringRaw(@"zIndex", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.CCGTile)(o)).IndexZ))));
            this.WriteElementStringRaw(@"VerticeCount", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.CCGTile)(o)).VerticeCount))));
            this.Write2_GeometryBox(@"GeometryBox", "", ((global::Shared.XML.GeometryBox)(((global::Shared.XML.CCGTile)(o)).GeometryBox)), false, false);
            this.Write5_OverlappingGeometryBoxes(@"OverlappingGeometryBoxes", "", ((global::Shared.XML.OverlappingGeometryBoxes)(((global::Shared.XML.CCGTile)(o)).OverlappingGeometryBoxes)), false, false);
            this.Write7_GeometryPartList(@"GeometryPartList", "", ((global::Shared.XML.GeometryPartList)(((global::Shared.XML.CCGTile)(o)).GeometryPartList)), false, false);
            System.Collections.Generic.List<global::Shared.XML.IDBinding> a = ((System.Collections.Generic.List<global::Shared.XML.IDBinding>)(((global::Shared.XML.CCGTile)(o)).IDBindings));
            if ((a != null)) {
                this.WriteStartElement(@"IDBindings", "", null, false);
                for (int i = 0; (i < ((System.Collections.ICollection)(a)).Count); i++) {
                    this.Write8_IDBinding(@"IDBinding", "", a[i], true, false);
                }
                this.WriteEndElement();
            }
            this.WriteEndElement(o);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        private void Write8_IDBinding(string n, string ns, global::Shared.XML.IDBinding o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                global::System.Type t = o.GetType();
                if ((t == typeof(global::Shared.XML.IDBinding)) == false) {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, ((global::Shared.XML.IDBinding)(o)), false, null);
            if ((needType == true)) {
                this.WriteXsiType(null, "");
            }
            this.WriteAttribute(@"startIndex", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.IDBinding)(o)).StartIndex))));
            this.WriteAttribute(@"idBuilding", "", ((string)(((global::Shared.XML.IDBinding)(o)).BuildingID)));
            this.WriteAttribute(@"idSurface", "", ((string)(((global::Shared.XML.IDBinding)(o)).SurfaceID)));
            this.WriteEndElement(o);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        private void Write7_GeometryPartList(string n, string ns, global::Shared.XML.GeometryPartList o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                global::System.Type t = o.GetType();
                if ((t == typeof(global::Shared.XML.GeometryPartList)) == false) {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, ((global::Shared.XML.GeometryPartList)(o)), false, null);
            if ((needType == true)) {
                this.WriteXsiType(null, "");
            }
            this.WriteAttribute(@"count", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.GeometryPartList)(o)).Count))));
            global::Shared.XML.CCGGeometryPart[] a = ((global::Shared.XML.CCGGeometryPart[])(((global::Shared.XML.GeometryPartList)(o)).CCGGeometryPart));
            if ((a != null)) {
                for (int i = 0; (i < a.Length); i++) {
                    this.Write6_CCGGeometryPart(@"Part", "", ((global::Shared.XML.CCGGeometryPart)(a[i])), false, false);
                }
            }
            this.WriteEndElement(o);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        private void Write6_CCGGeometryPart(string n, string ns, global::Shared.XML.CCGGeometryPart o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                global::System.Type t = o.GetType();
                if ((t == typeof(global::Shared.XML.CCGGeometryPart)) == false) {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, ((global::Shared.XML.CCGGeometryPart)(o)), false, null);
            if ((needType == true)) {
                this.WriteXsiType(null, "");
            }
            this.WriteAttribute(@"textured", "", System.Xml.XmlConvert.ToString(((bool)(((global::Shared.XML.CCGGeometryPart)(o)).Textured))));
            if ((((global::Shared.XML.CCGGeometryPart)(o)).TextureOffsetSpecified == true)) {
                this.WriteElementStringRaw(@"textureOffset", "", System.Xml.XmlConvert.ToString(((float)(((global::Shared.XML.CCGGeometryPart)(o)).TextureOffset))));
            }
            if ((((global::Shared.XML.CCGGeometryPart)(o)).TextureSizeSpecified == true)) {
                this.WriteElementStringRaw(@"textureSize", "", System.Xml.XmlConvert.ToString(((float)(((global::Shared.XML.CCGGeometryPart)(o)).TextureSize))));
            }
            this.WriteElementStringRaw(@"startIndex", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.CCGGeometryPart)(o)).StartIndex))));
            this.WriteElementStringRaw(@"faceCount", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.CCGGeometryPart)(o)).FaceCount))));
            this.WriteElementStringRaw(@"minIndex", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.CCGGeometryPart)(o)).MinIndex))));
            this.WriteElementStringRaw(@"numVertices", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.CCGGeometryPart)(o)).NumVertices))));
            this.WriteEndElement(o);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        private void Write5_OverlappingGeometryBoxes(string n, string ns, global::Shared.XML.OverlappingGeometryBoxes o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                global::System.Type t = o.GetType();
                if ((t == typeof(global::Shared.XML.OverlappingGeometryBoxes)) == false) {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, ((global::Shared.XML.OverlappingGeometryBoxes)(o)), false, null);
            if ((needType == true)) {
                this.WriteXsiType(null, "");
            }
            global::Shared.XML.BlockReference[] a = ((global::Shared.XML.BlockReference[])(((global::Shared.XML.OverlappingGeometryBoxes)(o)).BlockReference));
            if ((a != null)) {
                for (int i = 0; (i < a.Length); i++) {
                    this.Write4_BlockReference(@"BlockReference", "", ((global::Shared.XML.BlockReference)(a[i])), false, false);
                }
            }
            global::Shared.XML.TileReference[] b = ((global::Shared.XML.TileReference[])(((global::Shared.XML.OverlappingGeometryBoxes)(o)).TileReference));
            if ((b != null)) {
                for (int i = 0; (i < b.Length); i++) {
                    this.Write3_TileReference(@"TileReference", "", ((global::Shared.XML.TileReference)(b[i])), false, false);
                }
            }
            this.WriteEndElement(o);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        private void Write3_TileReference(string n, string ns, global::Shared.XML.TileReference o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                global::System.Type t = o.GetType();
                if ((t == typeof(global::Shared.XML.TileReference)) == false) {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, ((global::Shared.XML.TileReference)(o)), false, null);
            if ((needType == true)) {
                this.WriteXsiType(null, "");
            }
            this.WriteElementStringRaw(@"xIndex", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.TileReference)(o)).IndexX))));
            this.WriteElementStringRaw(@"zIndex", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.TileReference)(o)).IndexZ))));
            this.WriteEndElement(o);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        private void Write4_BlockReference(string n, string ns, global::Shared.XML.BlockReference o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                global::System.Type t = o.GetType();
                if ((t == typeof(global::Shared.XML.BlockReference)) == false) {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, ((global::Shared.XML.BlockReference)(o)), false, null);
            if ((needType == true)) {
                this.WriteXsiType(null, "");
            }
            this.WriteElementStringRaw(@"tileXOffset", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.BlockReference)(o)).BlockIndexX))));
            this.WriteElementStringRaw(@"tileZOffset", "", System.Xml.XmlConvert.ToString(((int)(((global::Shared.XML.BlockReference)(o)).BlockIndexZ))));
            this.Write3_TileReference(@"TileReference", "", ((global::Shared.XML.TileReference)(((global::Shared.XML.BlockReference)(o)).TileReference)), false, false);
            this.WriteEndElement(o);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        private void Write2_GeometryBox(string n, string ns, global::Shared.XML.GeometryBox o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                global::System.Type t = o.GetType();
                if ((t == typeof(global::Shared.XML.GeometryBox)) == false) {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, ((global::Shared.XML.GeometryBox)(o)), false, null);
            if ((needType == true)) {
                this.WriteXsiType(null, "");
            }
            this.WriteElementString(@"CenterPoint", "", ((string)(((global::Shared.XML.GeometryBox)(o)).CenterPoint)));
            this.WriteElementStringRaw(@"Width", "", System.Xml.XmlConvert.ToString(((float)(((global::Shared.XML.GeometryBox)(o)).Width))));
            this.WriteElementStringRaw(@"Height", "", System.Xml.XmlConvert.ToString(((float)(((global::Shared.XML.GeometryBox)(o)).Height))));
            this.WriteElementStringRaw(@"Depth", "", System.Xml.XmlConvert.ToString(((float)(((global::Shared.XML.GeometryBox)(o)).Depth))));
            this.WriteEndElement(o);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions)(0x0050))]
        protected override void InitCallbacks() {
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public XmlSerializationWriterCompactCityGeometry() {

}
    }
}

#pragma warning restore 1591
