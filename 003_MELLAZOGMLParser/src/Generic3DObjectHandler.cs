/*
 * Parses the XML element of one city-model feature and passes each child element to a dedicated
 * sub-handler: geometry per LOD, boundedBy, appearance and implicit geometry. StartElement returns
 * the handler that receives the next events, and each child handler is reset with this handler as
 * its parent. An optional metadata receiver is fed in one of two modes, chosen by its Modus flag.
 * When Modus is false, the receiver is only told which element has started. When Modus is true,
 * element text is buffered through Characters between StartElement and EndElement, and the ADRESS
 * and GENERICATTRIBUTE bits track nesting. Buffered values are delivered at the end tag, inside
 * one row per top-level object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{
	internal class Generic3DObjectHandler : SimpleBitMaskGMLHandler
	{
		/// <summary>
		/// Bit values passed to Enter, Leave and IsIn. GENERICATTRIBUTE is 1 and ADRESS is 2, so
		/// they are separate bits, while EMPTYSURFACEDATA sets no bit.
		/// </summary>
		protected uint EMPTYSURFACEDATA = 0;
		protected uint GENERICATTRIBUTE = 1;
		protected uint ADRESS = 2;
		protected uint __IMPLEMENTMORE = 4;  
		/// <summary>
		/// Filled once in the static constructor with the local names of the feature types.
		/// </summary>
		internal static readonly List<string> Implemented3DObjects = new List<string>();

		protected readonly AppearanceMemberHandler m_AppearanceMemberHandler;
		protected readonly BoundedByHandler m_BoundedByHandler;
		protected readonly LodXHandler m_LodXHandler;
		protected readonly ImplicitGeometryHandler m_ImplicitGeometryHandler;
		
		protected readonly MELLAZO.LorvaTo.Interfaces.Import.IMetaDataReceiver m_MetaReceiver;
		/// <summary>
		/// While true, Characters appends incoming text to m_sbValue. Only the mode-2 metadata code
		/// changes this flag.
		/// </summary>
		protected bool m_bSaveElementValue;
		protected StringBuilder m_sbValue;
		/// <summary>
		/// Holds the first attribute value of a generic attribute element from its start tag until
		/// its end tag, where it is sent with the value.
		/// </summary>
		protected string m_strGenericAttributeName;
		protected bool m_bInAdress;
		

		static Generic3DObjectHandler()
		{
			Implemented3DObjects.Add("Building");
			Implemented3DObjects.Add("SolitaryVegetationObject");
			Implemented3DObjects.Add("GenericCityObject");
			Implemented3DObjects.Add("Road");
			Implemented3DObjects.Add("PlantCover");
			Implemented3DObjects.Add("LandUse");
			Implemented3DObjects.Add("CityFurniture");
			Implemented3DObjects.Add("WaterBody");
		}

		/// <summary>
		/// Creates one sub-handler of each kind. The same sub-handler instance is reset and reused
		/// for every matching child element.
		/// </summary>
		public Generic3DObjectHandler(GMLStatistics statistics, CityModel model, IGMLParserChunkReceiver receiver, MELLAZO.LorvaTo.Interfaces.Import.IMetaDataReceiver metaReceiver, ISaveXMLSwitcher switcher, bool bSaveOtherTags)
			: base(model, receiver, null, bSaveOtherTags)
		{
			m_MetaReceiver = metaReceiver;
			m_LodXHandler = new LodXHandler(statistics, model, receiver, switcher, bSaveOtherTags);
			m_BoundedByHandler = new BoundedByHandler(statistics, model, receiver, switcher, bSaveOtherTags);
			m_AppearanceMemberHandler = new AppearanceMemberHandler(statistics, model, receiver, true, bSaveOtherTags);
			m_ImplicitGeometryHandler = new ImplicitGeometryHandler(statistics, model, receiver, switcher, bSaveOtherTags);
		}

		public Generic3DObject Cur3DObject
		{
			get { return m_curObject as Generic3DObject;}
			set { m_curObject = value; }
		}

		public override void resetHandler(SimpleGMLHandler newParent, SimpleGMLObject newObject, string qNameForEnd)
		{
			// Taken before the base reset, which replaces the current object, so the old and new
			// objects can be compared.
			SimpleGMLObject oldObject = Cur3DObject;
			base.resetHandler(newParent, newObject, qNameForEnd);  // muss am Anfang gemacht werden wegen meta daten 1

			// A new metadata row begins only for a different object whose parent is not itself a
			// feature, so BuildingPart children share their building's row. An empty ID also opens
			// no row.
			if (!ReferenceEquals(newObject, oldObject) && !(newObject.Parent is Generic3DObject))
			{
				if (m_MetaReceiver != null && m_MetaReceiver.Modus && !string.IsNullOrEmpty(Cur3DObject.ID))
				{
					m_MetaReceiver.BeginNewRow(Cur3DObject.ID);
				}
			}
		}

		public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
		{
			bool bParsed = true;

			// Each metadata parser returns true when it claims the element, so bParsed ends up
			// false for claimed elements.
			if (null != m_MetaReceiver)
			{
				if (!m_MetaReceiver.Modus)
				{
					bParsed = !ParseMetaDataModus1(uri, localname, qname, attrs);
				}
				else
				{
					bParsed = !ParseMetaDataModus2Start(uri, localname, qname, attrs);
				}
			}

			// Claimed metadata elements are still passed to the base handler, like any element not
			// matched below.
			if (!bParsed)
			{
				return base.StartElement(uri, localname, qname, attrs);
			}

			switch (localname)
			{
					#region LodX
				case "lod1Solid":
				case "lod1MultiSurface":
				case "lod2Solid":
				case "lod2Surface":
				case "lod2MultiSurface":
				case "lod3Solid":
				case "lod3Surface":
				case "lod3MultiSurface":
				case "lod4Solid":
				case "lod4Surface":
				case "lod4MultiSurface":
				case "lod1Geometry":
				case "lod2Geometry":
				case "lod3Geometry":
				case "lod4Geometry":
					{
						// Only the first geometry child calls SaveCurrentPreObjects, because later
						// children find PreObjects already set.
						if (m_curObject.PreObjects == null)
						{
							SaveCurrentPreObjects();
						}

						// The digit after "lod" becomes a zero-based index: "lod3MultiSurface"
						// gives "3", so the index is 2.
						int lod = int.Parse(localname.Substring(3, 1)) - 1;
						m_Model.LOD[lod] = true;
						LodXObject theLod;
						// Several geometry elements of the same LOD, such as lod2Solid and
						// lod2MultiSurface, reuse one LodXObject.
						if (Cur3DObject.LODXObject[lod] == null)
						{
							// With no current surface type the type is "lod" plus the LOD number,
							// for example "lod2". The id becomes surfaceID_localname_counter when
							// a surface ID exists, and null otherwise.
							string type = m_BoundedByHandler.curSurfaceType ?? ("lod" + (lod + 1));
							string id = m_BoundedByHandler.curSurfaceID != null ? m_BoundedByHandler.curSurfaceID + "_" + localname + "_" + m_BoundedByHandler.GetSurfaceIDUsageCounter() : null;

							theLod = new LodXObject(curObject, qname, attrs, m_bSaveOtherTags, type, id);
							Cur3DObject.LODXObject[lod] = theLod;
						}
						else
						{
							theLod = Cur3DObject.LODXObject[lod];
						}

						m_LodXHandler.resetHandler(this, theLod, qname);
						return m_LodXHandler;
					}
					#endregion

					#region bounded by
				case "boundedBy" :
					{
						BoundedBy boundedBy = new BoundedBy(curObject, qname, attrs, m_bSaveOtherTags);
						m_BoundedByHandler.resetHandler(this, boundedBy, qname);
						return m_BoundedByHandler;
					}
					#endregion

					#region appearance
				case "appearanceMember":
				case "appearance":
					{
						if (Cur3DObject.m_AppearanceMember == null)
						{
							Cur3DObject.m_AppearanceMember = new List<AppearanceMember>();
						}

						AppearanceMember appMember;
						
						// All appearance elements go into a single member keyed "NoTheme", which
						// is created on first use and reused afterwards.
						if (!AppearanceMember.TryGetValue(Cur3DObject.m_AppearanceMember, "NoTheme", out appMember))
						{
							appMember = new AppearanceMember(curObject, qname, attrs, m_bSaveOtherTags);
							Cur3DObject.m_AppearanceMember.Add(appMember);
						}
						m_AppearanceMemberHandler.resetHandler(this, appMember, qname);
						return m_AppearanceMemberHandler;															
					}
					#endregion appearance
					#region BuildingPart
				case "BuildingPart":
					{
						Generic3DObject oldObj = Cur3DObject;
						// The part gets the building's QName and is passed as the new current
						// object. Because its parent is a feature, resetHandler opens no new
						// metadata row. EndElement switches back to the parent.
						Generic3DObject newObj = new Generic3DObject(oldObj, oldObj.QName, attrs, m_bSaveOtherTags);
						oldObj.Parts.Add(newObj);
						resetHandler(ParentHandler, newObj, oldObj.QName);
						return this;
					}
					#endregion

					#region ImplicitGeometry

				case "lod1ImplicitRepresentation":
				case "lod2ImplicitRepresentation":
				case "lod3ImplicitRepresentation":
				case "lod4ImplicitRepresentation":
					{
						if (m_curObject.PreObjects == null)
						{
							SaveCurrentPreObjects();
						}

						// Unlike the LodX case, lod stays one-based here, so
						// "lod2ImplicitRepresentation" sets LOD[1] and slot 1.
						int lod = int.Parse(localname.Substring(3, 1));
						m_Model.LOD[lod - 1] = true;
						ImplicitGeometry imGeo = new ImplicitGeometry(curObject, qname, attrs, m_bSaveOtherTags);
						imGeo.Lod = lod;
						if (Cur3DObject.m_ImplicitGeometry == null)
						{
							// The four-slot array is created lazily, and a later representation of
							// the same LOD overwrites the earlier one.
							Cur3DObject.m_ImplicitGeometry = new ImplicitGeometry[4];
						}
						
						Cur3DObject.ImplicitGeometry[lod - 1] = imGeo;

						m_ImplicitGeometryHandler.resetHandler(this, imGeo, qname);
						return m_ImplicitGeometryHandler;
						
					}
					
					#endregion ImplicitGeometry
			}
			

			// falls es nicht geparst werden kann
			// wird es von der Basisklasse behandelt und im
			// XML-Format gespeichert
			return base.StartElement(uri, localname, qname, attrs);
		}

		public override bool EndElement(string uri, string localname, string qname)
		{
			if (null != m_MetaReceiver && m_MetaReceiver.Modus)
			{
				// In mode 2, end tags deliver the buffered metadata before any other handling.
				ParseMetaDataModus2End(uri, localname, qname);
			}

			switch (localname)
			{
				case "BuildingPart":
					// Ending a BuildingPart makes its parent feature current again, reversing the
					// switch made in StartElement.
					Generic3DObject curObj = Cur3DObject;
					Generic3DObject parent = (Generic3DObject) curObj.Parent;
					m_curObject = parent;
					break;
			}

			if (Cur3DObject == null)
				System.Diagnostics.Debugger.Break();

			// Evaluated before base.EndElement runs, from the current object at that moment. It
			// uses the same conditions that opened the row in resetHandler, so only a row that was
			// begun is ended.
			bool bHandleMetaData = null != m_MetaReceiver && m_MetaReceiver.Modus && Cur3DObject != null && !string.IsNullOrEmpty(Cur3DObject.ID) && !(Cur3DObject.Parent is Generic3DObject);
			bool bReturn = base.EndElement(uri, localname, qname);

			if (bReturn)
			{
				// ganz am Ende, wenn das 3D-Objekt komplett geparst wurde
				if (bHandleMetaData)
				{
					m_MetaReceiver.EndCurrentRow();
				}
			}

			return bReturn;
		}

		public override void Characters(char[] chars, int start, int length)
		{
			if (m_bSaveElementValue)
			{
				// Text is captured only while the flag is set and is always forwarded to the base
				// class as well.
				m_sbValue.Append(chars, start, length);	
			}
			
			base.Characters(chars, start, length);
		}

		public override void OnChildParsed(SimpleGMLHandler child)
		{
			// Only boundedBy results are collected here, one entry per boundedBy element. Other
			// child handlers need no action when they finish.
			if (child is BoundedByHandler)
			{
				BoundedBy boundedBy = m_BoundedByHandler.BoundedBy;
				Cur3DObject.LODBoundedBy.Add(boundedBy);
			}
		}

		private bool ParseMetaDataModus1(string uri, string localname, string qname, IAttributes attrs)
		{
			// Mode 1 only announces the element kind to the receiver, without its value. The
			// method returns false for anything not listed.
			bool bParsed = true;
				
			switch (localname)
			{
				case "name"			:	m_MetaReceiver.OnName();						break;
				case "description"	:	m_MetaReceiver.OnDescription();					break;
				case "class"		:	m_MetaReceiver.OnClass();						break;
				case "function"		:	m_MetaReceiver.OnFunction();					break;
				case "usage"		:	m_MetaReceiver.OnUsage();						break;
				case "yearOfConstruction"	:	m_MetaReceiver.OnYearOfConstruction();	break;
				case "yearOfDemolition"		:	m_MetaReceiver.OnYearOfDemolition();	break;
				case "rooftype"				:	m_MetaReceiver.OnRoofType();			break;
				case "measuredHeight"		:	m_MetaReceiver.OnMeasuredHeight();		break;
				case "storeysAboveGround"	:	m_MetaReceiver.OnStoreysAboveGround();	break;
				case "storeysBelowGround"	:	m_MetaReceiver.OnStoreysBelowGround();	break;
				case "address"				:	m_MetaReceiver.OnAdress();				break;
				case "stringAttribute" :
					// The generic attribute's name is taken from the first attribute, whatever its
					// qualified name.
					m_strGenericAttributeName = attrs.GetValue(0);
					m_MetaReceiver.OnStringAttribute(m_strGenericAttributeName);
					break;
				case "intAttribute" :
					m_strGenericAttributeName = attrs.GetValue(0);
					m_MetaReceiver.OnIntAttribute(m_strGenericAttributeName);
					break;
				case "doubleAttribute" :
					m_strGenericAttributeName = attrs.GetValue(0);
					m_MetaReceiver.OnDoubleAttribute(m_strGenericAttributeName);
					break;
				case "dateAttribute" :
					m_strGenericAttributeName = attrs.GetValue(0);
					m_MetaReceiver.OnDateAttribute(m_strGenericAttributeName);
					break;
				case "uriAttribute" :
					m_strGenericAttributeName = attrs.GetValue(0);
					m_MetaReceiver.OnUriAttribute(m_strGenericAttributeName);
					break;
				case "creationDate"	:	m_MetaReceiver.OnCreationDate();				break;
				case "terminationDate":	m_MetaReceiver.OnTerminationDate();				break;
				
				default:	bParsed = false; break;
			}
		
			return bParsed;
		}

		private bool ParseMetaDataModus2Start(string uri, string localname, string qname, IAttributes attrs)
		{
			bool bParsed = true;

			switch (localname)
			{
					// Attribut Werte
					case "name":
					case "description":
					case "class":
					case "function":
					case "usage":
					case "yearOfConstruction":
					case "yearOfDemolition":
					case "rooftype" :
					case "measuredHeight" :
					case "storeysAboveGround" :
					case "storeysBelowGround":	
						m_bSaveElementValue = true;	break;
					
					case "address" :
						// A fresh buffer is opened here and kept for the whole address, so nested
						// elements are collected into one string.
						m_bSaveElementValue = true;	
						m_sbValue = new StringBuilder();
						Enter(ADRESS);
						break;

					case "stringAttribute":
					case "intAttribute":
					case "doubleAttribute":
					case "dateAttribute":
					case "uriAttribute":
						m_strGenericAttributeName = attrs.GetValue(0);
						// Buffering is not turned on here but by the nested "value" element, so
						// only the value's text is collected.
						Enter(GENERICATTRIBUTE);
						break;

					case "value" :
						if (IsIn(GENERICATTRIBUTE)) // generische Attribute
						{
							m_bSaveElementValue = true;
						}
						break;
				
					case "creationDate" :
					case "terminationDate" :
						m_bSaveElementValue = true; break;

				default:
					// Inside an address, unlisted child elements also have their text buffered.
					// Elsewhere they stop buffering and are left unclaimed.
					if (IsIn(ADRESS) ) // Adresse
					{
						m_bSaveElementValue = true;
					}
					else
					{
						m_bSaveElementValue = false;
						bParsed = false;
					}

					break;
			}

			// Within an address every start tag is written into the buffer and reported as
			// claimed. This includes the address tag itself, because Enter has already run.
			if (IsIn(ADRESS))
			{
				AddStartElementToBuffer(m_sbValue, uri, localname, qname, attrs);
				return true;
			}

			if (m_bSaveElementValue)
			{
				// Each plain value element gets a new buffer, so text from an earlier element is
				// not carried over.
				m_sbValue = new StringBuilder();
			}


			return bParsed;
		}

		private void ParseMetaDataModus2End(string uri, string localname, string qname)
		{
			switch (localname)
			{
				// Attribut Werte
				case "name":			m_MetaReceiver.OnName(m_sbValue.ToString());					break;
				case "description":		m_MetaReceiver.OnDescription(m_sbValue.ToString());				break;	
				case "class":			m_MetaReceiver.OnClass(m_sbValue.ToString());					break;
				case "function":		m_MetaReceiver.OnFunction(m_sbValue.ToString());				break;
				case "usage":			m_MetaReceiver.OnUsage(m_sbValue.ToString());					break;
				case "yearOfConstruction":	m_MetaReceiver.OnYearOfConstruction(m_sbValue.ToString());	break;
				case "yearOfDemolition":	m_MetaReceiver.OnYearOfDemolition(m_sbValue.ToString());	break;
				case "rooftype" :			m_MetaReceiver.OnRoofType(m_sbValue.ToString());			break;
				case "measuredHeight" :		m_MetaReceiver.OnMeasuredHeight(m_sbValue.ToString());		break;
				case "storeysAboveGround" :	m_MetaReceiver.OnStoreysAboveGround(m_sbValue.ToString());	break;
				case "storeysBelowGround":	m_MetaReceiver.OnStoreysBelowGround(m_sbValue.ToString());	break;
				
				case "address" :
					// Leave runs before the closing tag is appended, so the check at the end of
					// this method does not write the address end tag a second time.
					Leave(ADRESS);
					AddEndElementToBuffer(m_sbValue, uri, localname, qname);
					string strAdress = m_sbValue.ToString();
					m_MetaReceiver.OnAdress(strAdress); 
					
					break;
				
				case "stringAttribute":
					Leave(GENERICATTRIBUTE);
					// The text was collected while the nested "value" element was open. Its end
					// tag has already switched buffering off.
					string attributeString = m_sbValue.ToString();
					m_MetaReceiver.OnStringAttribute(m_strGenericAttributeName, attributeString);					
					break;
				
				case "intAttribute":
					Leave(GENERICATTRIBUTE);
					string attributeInt = m_sbValue.ToString();
					m_MetaReceiver.OnIntAttribute(m_strGenericAttributeName , attributeInt);
					break;

				case "doubleAttribute":
					Leave(GENERICATTRIBUTE);
					string attributeDouble = m_sbValue.ToString();
					m_MetaReceiver.OnDoubleAttribute(m_strGenericAttributeName, attributeDouble);
					break;

				case "dateAttribute":
					Leave(GENERICATTRIBUTE);
					string attributeDate = m_sbValue.ToString();
					m_MetaReceiver.OnDateAttribute(m_strGenericAttributeName, attributeDate);
					break;

				case "uriAttribute":
					Leave(GENERICATTRIBUTE);
					string attributeUri = m_sbValue.ToString();
					m_MetaReceiver.OnUriAttribute(m_strGenericAttributeName, attributeUri);
					break;

				case "value" :
					m_bSaveElementValue = false; break;
				case "creationDate" :
					m_MetaReceiver.OnCreationDate(m_sbValue.ToString()); break;
				case "terminationDate" :
					m_MetaReceiver.OnTerminationDate(m_sbValue.ToString()); break;
				
				default:
					break;
			}

			// End tags of elements nested in an address are written into the buffer, so the
			// receiver gets the address as markup.
			if (IsIn(ADRESS))
			{
				AddEndElementToBuffer(m_sbValue, uri, localname, qname);			
			}
		}
		
	}
}
