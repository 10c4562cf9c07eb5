/*
 * Parses a CityGML implicit geometry into the current ImplicitGeometry: its transformation matrix,
 * reference point, MIME type, library object and relative geometry. Separate bit flags record
 * which of these elements are open, and Characters buffers text only inside them; EndElement
 * converts the buffer and clears it. A relative geometry is either a link to a prototype, which is
 * registered as an instance in ImplicitGeometryPool, or an inline prototype. An inline prototype
 * is registered in the pool with a temporary LodXObject and then handed to the shared LodXHandler,
 * which receives the following parser events.
 */
using System.Text;
using MelnoNo.Shared.Common_Interfaces;
using Org.System.Xml.Sax;
using MelnoNo.Shared;

namespace MELLAZO.GMLParser
{
	internal class ImplicitGeometryHandler : SimpleBitMaskGMLHandler
	{
		/// <summary>
		/// Never assigned, so it stays 0, the mask with no flag set.
		/// </summary>
		protected uint EMPTY;
		protected readonly LodXHandler m_LodXHandler;
		protected readonly StringBuilder m_CharBuffer;
		protected LodXObject m_lodXTemp;
		/// <summary>
		/// Each flag is a separate bit, so nested elements such as referencePoint and its Point can
		/// be open at the same time.
		/// </summary>
		protected uint TRANSFORMATIONMATRIX = 1;
		protected uint REFERENCEPOINT = 2;
		protected uint GMLPOINT = 4;
		protected uint RELATIVEGMLGEOMETRY = 8;
		protected uint MIMETYPE = 16;
		protected uint LIBRARYOBJECT = 32;

		public ImplicitGeometryHandler(GMLStatistics statistics, CityModel model, 
            IGMLParserChunkReceiver receiver, ISaveXMLSwitcher switcher, bool bSaveOtherTags
            ) : base(model, receiver, null, bSaveOtherTags)
		{
			// One LodXHandler is created here and reused through resetHandler for every inline
			// prototype.
			m_LodXHandler = new LodXHandler(statistics, model, receiver, switcher, bSaveOtherTags);
			m_CharBuffer = new StringBuilder();
		}

		public ImplicitGeometry CurImplicitGeometry
		{
			get { return m_curObject as ImplicitGeometry; }
		}

		public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
		{
			switch (localname)
			{
				case "transformationMatrix":
					Enter(TRANSFORMATIONMATRIX);
					break;
				case "referencePoint":
					Enter(REFERENCEPOINT);
					break;
				case "Point":
					Enter(GMLPOINT);
					break;
				case "relativeGeometry":
				case "relativeGMLGeometry":
				{
				    Enter(RELATIVEGMLGEOMETRY);
				    // For example, Lod 2 gives lod2ImplicitRepresentation; the placeholder object
				    // ID is replaced with the prototype link once that link is known.
				    string lodLocalName = "lod" + CurImplicitGeometry.Lod + "ImplicitRepresentation";
				    string objectID = "WillBeSetLater";
				    m_lodXTemp = new LodXObject(curObject, qname, attrs, m_bSaveOtherTags, lodLocalName, objectID);
				        try
					    {
							// A link on the relative geometry element itself makes this geometry
							// an instance: the '#' is removed, so "#proto1" becomes "proto1", and
							// the instance is registered at once. An ArgumentException from the
							// attribute lookup is ignored.
							if (attrs.IsSpecified("xlink:href"))
							{
								CurImplicitGeometry.ImplicitXLink = attrs.GetValue("xlink:href").Replace("#", "");
								CurImplicitGeometry.IsPrototype = false;
								ImplicitGeometryPool.AddInstance(m_Model, CurImplicitGeometry);
							}
					    }
					    catch (System.ArgumentException)
					    {}
				        break;
				}

				case "mimeType":
					Enter(MIMETYPE);
					break;
				case "libraryObject":
					Enter(LIBRARYOBJECT);
					break;
				default:
				{
					// Only the first element inside the relative geometry is examined, while no
					// link is set yet. A gml:id makes it a prototype and an xlink:href makes it an
					// instance; with neither, a generated GUID-based ID makes it a prototype. With
					// no attributes, the link and IsPrototype keep their earlier values.
					if (IsIn(RELATIVEGMLGEOMETRY) && CurImplicitGeometry.ImplicitXLink == null)
					{
						if ((attrs != null) && (attrs.Length > 0))
						{
							bool hasReferenceId = false;
						    try
						    {
						        if (attrs.IsSpecified("gml:id"))
						        {
						            CurImplicitGeometry.ImplicitXLink = attrs.GetValue("gml:id");
						            CurImplicitGeometry.IsPrototype = true;
						            hasReferenceId = true;
						        }
						    }
						    catch (System.ArgumentException)
						    {}

						    try
							{
								if (!hasReferenceId && attrs.IsSpecified("xlink:href"))
								{
									CurImplicitGeometry.ImplicitXLink = attrs.GetValue("xlink:href").Replace("#", "");
									CurImplicitGeometry.IsPrototype = false;
									hasReferenceId = true;
								}
							}
							catch (System.ArgumentException)
							{ }

							if (!hasReferenceId)
							{
								// Generate id on the fly.
								CurImplicitGeometry.ImplicitXLink = "generatedImplicitGeometryID_" + System.Guid.NewGuid();
								CurImplicitGeometry.IsPrototype = true;
							}
						}
						if (CurImplicitGeometry.IsPrototype)
						{ 
							
							string implicitXLink = CurImplicitGeometry.ImplicitXLink;
                            // The prototype is registered with the temporary object, and the
                            // LodXHandler is returned so it parses the geometry content.
                            // m_lodXTemp is cleared so the next relative geometry starts with a
                            // new one.
                            m_lodXTemp.m_objectID = implicitXLink;
							ImplicitGeometryPool.AddPrototype(m_Model, CurImplicitGeometry, implicitXLink,
							                                      m_lodXTemp);
							m_LodXHandler.resetHandler(this, m_lodXTemp, qname);
							m_lodXTemp = null;
							return m_LodXHandler;
						}
					}
					break;
				}
			}

			return base.StartElement(uri, localname, qname, attrs);
		}

		public override bool EndElement(string uri, string localname, string qname)
		{
			bool bClearBuffer = false;
			switch (localname)
			{
				case "transformationMatrix":

					{
						Leave(TRANSFORMATIONMATRIX);
						decimal[] transformationMatrix;
						Tools.GetDecimals(m_CharBuffer.ToString(), out transformationMatrix, true);
						// A 4x4 matrix needs exactly 16 numbers; any other count stores null
						// instead of a partial matrix.
						if (transformationMatrix.Length != 16)
						{
							transformationMatrix = null;
						}
						CurImplicitGeometry.transformationMatrix = transformationMatrix;
						bClearBuffer = true;
						break;
					}
				case "referencePoint":
					Leave(REFERENCEPOINT);
					CurImplicitGeometry.ReferencePoint = new GeoVector3(m_CharBuffer.ToString());
					bClearBuffer = true;
					break;
				case "Point":
					Leave(GMLPOINT);
					break;
				case "relativeGeometry":
				case "relativeGMLGeometry":
					Leave(RELATIVEGMLGEOMETRY);
					break;
				case "mimeType":
					Leave(MIMETYPE);
					CurImplicitGeometry.mimeType = m_CharBuffer.ToString();
					bClearBuffer = true;
					break;
				case "libraryObject":
					Leave(LIBRARYOBJECT);
					CurImplicitGeometry.libraryObject = m_CharBuffer.ToString();
					// Reading a library object also registers the geometry as an instance in the
					// pool.
					ImplicitGeometryPool.AddInstance(m_Model, CurImplicitGeometry);
					bClearBuffer = true;
					break;
			}
			if (bClearBuffer)
			{
				m_CharBuffer.Remove(0, m_CharBuffer.Length);
			}

			return base.EndElement(uri, localname, qname);
		}

		public override void Characters(char[] chars, int start, int length)
		{
			// Reference point text is buffered only while inside its Point child; all text is
			// still passed on to the base handler afterwards.
			if (IsIn(TRANSFORMATIONMATRIX)
			    || (IsIn(REFERENCEPOINT) && IsIn(GMLPOINT))
			    || IsIn(MIMETYPE)
			    || IsIn(LIBRARYOBJECT))
			{
				AddCharsToBuffer(m_CharBuffer, chars, start, length);
			}

			base.Characters(chars, start, length);
		}
	}
}
