/*
 * Fills the current SurfaceMember from the SAX events of one surface element. Start tags set bits
 * in m_SurfaceBitMask to mark whose text is wanted, Characters appends that text to m_CharBuffer
 * across calls, and end tags parse the buffer into vertices, texture coordinates or a colour and
 * then clear it. Coordinates go to the exterior ring until an interior ring exists, then to the
 * newest interior ring, or to the newest triangle patch once trianglePatches has been seen.
 * Composite surface IDs are recorded in the current object of the parent handler, which must be a
 * LodXHandler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using MelnoNo.Shared;
using Org.System.Xml.Sax;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.GMLParser
{
	/// <summary>
    /// This is supposed to handle SurfaceMember tags.
	/// </summary>
	internal class SurfaceMemberHandler : SimpleGMLHandler
	{
		protected readonly System.Text.StringBuilder m_CharBuffer;
		/// <summary>
		/// Never assigned, so it is 0 and the mask starts with no flag set.
		/// </summary>
		protected uint EMPTYSURFACE;

		protected readonly GMLStatistics m_GMLStatistics;
		protected uint m_SurfaceBitMask;

		protected SurfaceMember.LinearRing m_curLinearRing;

		/// <summary>
		/// IDs of the surfaces of the current composite surface
		/// </summary>
		protected List<string> m_SurfaceIDs;

		/// <summary>
		/// The flags are separate bits, so several can be set at once and each can be cleared with
		/// &amp;= ~flag.
		/// </summary>
		protected uint POS = 1;

		protected uint POSLIST = 2;
		protected uint TEXTURECOORDINATES = 8;

		protected uint TEXTUREMAP = 4;
		protected uint DIFFUSECOLOR = 16;
		protected readonly Regex m_FloatRegex;

		public SurfaceMemberHandler(
			GMLStatistics gMLStatistics,
			CityModel model, IGMLParserChunkReceiver receiver,
		    ISaveXMLSwitcher switcher, bool bSaveOtherTags)
            : base(model, receiver, null, bSaveOtherTags)
		{
			m_GMLStatistics = gMLStatistics;
			m_SurfaceBitMask = EMPTYSURFACE;
			m_CharBuffer = new StringBuilder();
			// Matches one number with an optional sign, fraction and exponent, such as "-1.5",
			// ".5" or "2e-3"; it splits texture coordinates and colours into values.
			m_FloatRegex = new Regex(@"[-+]?([0-9]*\.)?[0-9]+([eE][-+]?[0-9]+)?", RegexOptions.Singleline);
		}

		public SurfaceMember Surface
		{
			get { return m_curObject as SurfaceMember; }
			set { m_curObject = value; }
		}

		public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
		{
			bool bSaveTag = true;
			switch (localname)
			{
				case "CompositeSurface":
					try
					{
						// Each composite surface with a gml:id gets a new ID list, stored under
						// that ID in the parent LodXObject's dictionary, which is created on first
						// use; the IDs of the following Polygon and TexturedSurface elements are
						// appended to it. A repeated ID makes Dictionary.Add throw an
						// ArgumentException, which is caught, so the new list is not registered.
						if (attrs.Length > 0 && attrs.IsSpecified("gml:id"))
						{
							string id = attrs.GetValue("gml:id");
							m_SurfaceIDs = new List<string>();
							LodXHandler parentLodHandler = (LodXHandler) m_ParentHandler;

							Dictionary<string, List<string>> compositeSurfDict;
							if (parentLodHandler.CurLodXObject.CompositeSurfaceIDs == null)
							{
								compositeSurfDict = new Dictionary<string, List<string>>();
								parentLodHandler.CurLodXObject.CompositeSurfaceIDs =
									compositeSurfDict;
							}
							else
							{
								compositeSurfDict = parentLodHandler.CurLodXObject.CompositeSurfaceIDs;
							}
							compositeSurfDict.Add(id, m_SurfaceIDs);
						}
					}
					catch (ArgumentException)
					{
					}
					break;

				case "surfaceMember":
					if ((attrs.Length > 0) && attrs.IsSpecified("xlink:href"))
					{
						Surface.m_sXlinkhref = attrs.GetValue("xlink:href");
					}

					break;

				case "TexturedSurface":
				case "Polygon":
					try
					{
						if (attrs.Length > 0 && attrs.IsSpecified("gml:id"))
						{
							// Each polygon ID overwrites the surface ID, so the last one seen
							// remains.
							Surface.m_sSurfaceID = attrs.GetValue("gml:id");
							if (m_SurfaceIDs != null) {
								m_SurfaceIDs.Add(Surface.m_sSurfaceID);
							}
						}
					}
					catch (ArgumentException)
					{
					}
					break;

				case "LinearRing":
					try
					{
						if (attrs.Length > 0 && attrs.IsSpecified("gml:id"))
						{
							// m_curLinearRing must already be set by an exterior or interior start
							// tag.
							m_curLinearRing.id = attrs.GetValue("gml:id");
						}
					}
					catch (ArgumentException)
					{
					}

					break;
				case "exterior":
					// In a triangulated surface each exterior is one triangle, so each one gets
					// its own new ring.
					if (!Surface.IsTrianglePatch)
						m_curLinearRing = Surface.Exterior;
					else
					{
						SurfaceMember.LinearRing ring = new SurfaceMember.LinearRing();
						m_curLinearRing = ring;
						Surface.m_TrianglePatch.Add(ring);
					}

					break;

				case "trianglePatches":
					// Creating the list switches IsTrianglePatch on for the rest of this surface.
					Surface.m_TrianglePatch = new List<SurfaceMember.LinearRing>();

                    break;

				case "interior":
					if (Surface.m_Interior == null)
					{
						Surface.m_Interior = new List<SurfaceMember.LinearRing>();
					}
					// Each interior element adds a new ring, and the list is created on the first
					// one.
					SurfaceMember.LinearRing ring2 = new SurfaceMember.LinearRing();
					m_curLinearRing = ring2;
					Surface.m_Interior.Add(ring2);

					break;

				case "pos":
					// The saved XML up to the first coordinate becomes the surface's pre-objects,
					// once; the coordinate tags themselves are not passed to the base handler.
					if (Surface.PreObjects == null)
					{
						SaveCurrentPreObjects();
					}
				    m_SurfaceBitMask |= POS;
				    bSaveTag = false;
                    break;

				case "posList":
					if (Surface.PreObjects == null)
					{
						SaveCurrentPreObjects();
					}
				    m_SurfaceBitMask |= POSLIST;
				    bSaveTag = false;
                    break;
                
				case "appearance":
					Surface.m_Appearance = new SurfaceMember.GMLAppearance();
					break;

				case "textureMap":
				    m_SurfaceBitMask |= TEXTUREMAP;
                    break;
                
				case "textureCoordinates":
				    m_SurfaceBitMask |= TEXTURECOORDINATES;
                    break;

                case "diffuseColor":
				    m_SurfaceBitMask |= DIFFUSECOLOR;
                    break;
            }

			if (bSaveTag)
				return base.StartElement(uri, localname, qname, attrs);
			else
				return this;
		}

		public override bool EndElement(string uri, string localname, string qname)
		{
			bool bSaveElement = true;
			switch (localname)
			{
				case "CompositeSurface":
					// Leaving the composite surface stops later polygon IDs from being added to
					// its list.
					m_SurfaceIDs = null;
					break;

				case "pos":
					{
						// Exterior points are not kept as saved XML, because Serialize rebuilds
						// them from Exterior.Vertices; interior and triangle points keep their
						// saved elements.
						m_SurfaceBitMask &= ~POS;
						if (!Surface.IsTrianglePatch)
						{
							if (Surface.m_Interior == null)
							{
								bSaveElement = false;
								string sPoint = m_CharBuffer.ToString();
								Surface.Exterior.Vertices.Add(new GeoVector3(sPoint, false));
								m_CharBuffer.Remove(0, m_CharBuffer.Length);
							}
							else
							{
								string sPoint = m_CharBuffer.ToString();
								Surface.Interior[Surface.Interior.Count - 1].Vertices.Add(new GeoVector3(sPoint, false));
								m_CharBuffer.Remove(0, m_CharBuffer.Length);
								bSaveElement = true;
							}
						}
						else
						{
							string sPoint = m_CharBuffer.ToString();
							Surface.m_TrianglePatch[Surface.m_TrianglePatch.Count - 1].Vertices.Add(
								new GeoVector3(sPoint, false));
							m_CharBuffer.Remove(0, m_CharBuffer.Length);
							bSaveElement = true;
						}
					}
					break;

				case "posList":
					{
						m_SurfaceBitMask &= ~POSLIST;
						decimal[] coords;
						if (!Surface.IsTrianglePatch)
						{
							if (Surface.m_Interior == null)
							{
								bSaveElement = false;
								string sString = m_CharBuffer.ToString();
								m_CharBuffer.Remove(0, m_CharBuffer.Length);
								Tools.GetDecimals(sString, out coords);
								// Numbers are read as x, y, z triples, so "1 2 3 4 5 6" gives
								// (1,2,3) and (4,5,6). A count that is not a multiple of three
								// adds no vertex and only increments the warning counter under
								// that key, which starts at 1.
								if (coords.Length % 3 == 0)
								{
									for (int i = 0; i < (coords.Length / 3); i++)
									{
										decimal x = coords[3 * i];
										decimal y = coords[3 * i + 1];
										decimal z = coords[3 * i + 2];

										Surface.Exterior.Vertices.Add(new GeoVector3(x, y, z));
									}
								}
								else
								{
									const string key = "posList failure: pos count is not a power of 3";
									if (!m_GMLStatistics.Warnings.ContainsKey(key))
									{
										m_GMLStatistics.Warnings.Add(key, 1);
									}
									else
									{
										m_GMLStatistics.Warnings[key]++;
									}
								}
							}
							else
							{
								// Same triple parsing as in the exterior case, with the vertices
								// added to the newest interior ring.
								string sString = m_CharBuffer.ToString();
								m_CharBuffer.Remove(0, m_CharBuffer.Length);
								Tools.GetDecimals(sString, out coords);
								if (coords.Length % 3 == 0)
								{
									for (int i = 0; i < (coords.Length / 3); i++)
									{
										decimal x = coords[3 * i];
										decimal y = coords[3 * i + 1];
										decimal z = coords[3 * i + 2];

										Surface.Interior[Surface.Interior.Count - 1].Vertices.Add(new GeoVector3(x, y, z));
									}
								}
								else
								{
									const string key = "posList failure: pos count is not a power of 3";
									if (!m_GMLStatistics.Warnings.ContainsKey(key))
									{
										m_GMLStatistics.Warnings.Add(key, 1);
									}
									else
									{
										m_GMLStatistics.Warnings[key]++;
									}
								}
								bSaveElement = true;
							}
						}
						else
						{
							// Triangle patch coordinates go to the ring created by the latest
							// exterior tag.
							string sString = m_CharBuffer.ToString();
							m_CharBuffer.Remove(0, m_CharBuffer.Length);
							Tools.GetDecimals(sString, out coords);
							if (coords.Length % 3 == 0)
							{
								for (int i = 0; i < (coords.Length / 3); i++)
								{
									decimal x = coords[3 * i];
									decimal y = coords[3 * i + 1];
									decimal z = coords[3 * i + 2];
									Surface.m_TrianglePatch[Surface.m_TrianglePatch.Count - 1].Vertices
										.Add(new GeoVector3(x, y, z));
								}
							}
							else
							{
								const string key = "posList failure: pos count is not a power of 3";
								if (!m_GMLStatistics.Warnings.ContainsKey(key))
								{
									m_GMLStatistics.Warnings.Add(key, 1);
								}
								else
								{
									m_GMLStatistics.Warnings[key]++;
								}
							}
							bSaveElement = true;
						}
					}
					break;

				case "textureMap":
					m_SurfaceBitMask &= ~TEXTUREMAP;
					// Appearance must already exist from an appearance start tag; the buffered
					// text becomes the texture reference.
					Surface.Appearance.sTexture = m_CharBuffer.ToString();
					m_CharBuffer.Remove(0, m_CharBuffer.Length);
					break;


				case "textureCoordinates":
					{
                        m_SurfaceBitMask &= ~TEXTURECOORDINATES;
                        string sString = m_CharBuffer.ToString();
                        m_CharBuffer.Remove(0, m_CharBuffer.Length);
                        // Texture coordinates come in u, v pairs read with the invariant culture,
                        // so "0 1 0.5 0.5" gives (0,1) and (0.5,0.5); an odd count throws.
                        MatchCollection texCoords = m_FloatRegex.Matches(sString);
						if (texCoords.Count % 2 == 0)
						{
							for (int i = 0; i < texCoords.Count / 2; i++)
							{
								string sX = texCoords[2 * i].ToString();
								float x = Convert.ToSingle(sX, CultureInfo.InvariantCulture);
								string sY = texCoords[2 * i + 1].ToString();
								float y = Convert.ToSingle(sY, CultureInfo.InvariantCulture);
								VertexTextureCoordinate coord = new VertexTextureCoordinate(x, y);
								Surface.Appearance.TextureCoordinates.Add(coord);
							}
						}
						else
						{
                            throw new GMLParserException("Texturcoordinate failure: count is not even");
                        }
						break;
					}
                case "diffuseColor":
					m_SurfaceBitMask &= ~DIFFUSECOLOR;

					string color = m_CharBuffer.ToString();
					MatchCollection values = m_FloatRegex.Matches(color);

					// A colour needs exactly three numbers, so "0.8 0.2 0.1" becomes r, g and b;
					// any other count throws with the text in the message.
					if (values.Count == 3)
					{
						float r = Convert.ToSingle(values[0].ToString(), CultureInfo.InvariantCulture);
						float g = Convert.ToSingle(values[1].ToString(), CultureInfo.InvariantCulture);
						float b = Convert.ToSingle(values[2].ToString(), CultureInfo.InvariantCulture);
						Surface.Appearance.DiffuseColor = new[] {r, g, b};
						m_CharBuffer.Remove(0, m_CharBuffer.Length);
					}
					else
					    throw new GMLParserException("Parseerror: Count of \"Pos\" is not 3 (" + color + ")");
			        break;
			}
			// When the element was not saved, as for exterior coordinates, the method returns
			// false without calling the base handler.
			return bSaveElement ? base.EndElement(uri, localname, qname) : bSaveElement;
		}

        public override void Characters(char[] chars, int start, int length)
        {
            if ((m_SurfaceBitMask & POS) != 0)
				m_CharBuffer.Append(chars, start, length);
			// posList text is only buffered. Texture map, coordinate and colour text is buffered
			// and also passed to the base handler so it stays in the saved XML, and other text
			// goes to the base handler only.
			if ((m_SurfaceBitMask & POSLIST) != 0)
				m_CharBuffer.Append(chars, start, length);
			else if ((m_SurfaceBitMask & TEXTUREMAP) != 0)
			{
				m_CharBuffer.Append(chars, start, length);
				base.Characters(chars, start, length);
			}
			else if ((m_SurfaceBitMask & TEXTURECOORDINATES) != 0)
			{
				m_CharBuffer.Append(chars, start, length);
				base.Characters(chars, start, length);
			}
			else if ((m_SurfaceBitMask & DIFFUSECOLOR) != 0)
			{
				m_CharBuffer.Append(chars, start, length);
				base.Characters(chars, start, length);
			}
			else
				base.Characters(chars, start, length);
		}
	}
}
