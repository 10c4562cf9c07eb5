using Org.System.Xml.Sax;
using System;
using System.Collections.Generic;
using System.IO;

namespace MELLAZO.GMLParser
{
    /// <summary>
    /// überbleibsel von GML-Schmu im C++-Mode. Kann wahrscheinlich weg. Ist eine Art Header. 
    /// </summary>
    public class LodXObject : SimpleGMLObject
    {
        /// <summary>
        /// Lösung für Überbleibsel von GML-Schmu
        /// </summary>
        protected readonly List<SurfaceMember> m_Surfaces;
        /// <summary>
        /// Lösung für Überbleibsel von GML-Schmu
        /// </summary>
        protected string m_objectType; // building, tin, boden, multibuilding, citymodel etc.
        /// <summary>
        /// Lösung für Überbleibsel von GML-Schmu
        /// </summary>
        internal string m_objectID;

        // es gibt Fälle: es ist keine Geometrie angegeben, sondern nur der Texturbezug aus appearance member. Hier sind die IDs hinterlegt.
        // wird als Grundlage für appearance verwendet.
        protected Dictionary<string,List<string>> m_CompositeSurfaceIDs;

        /// <summary>
        /// Lösung für Überbleibsel von GML-Schmu
        /// </summary>
        public List<SurfaceMember> Surfaces
        {
            get { return m_Surfaces; }
        }

        /// <summary>
        /// Lösung für Überbleibsel von GML-Schmu
        /// </summary>
        public string ObjectType
        {
            get { return m_objectType; }
        }

        /// <summary>
        /// Lösung für Überbleibsel von GML-Schmu
        /// </summary>
        public string ObjectID
        {
            get { return m_objectID; }
        }

        public Dictionary<string, List<string>> CompositeSurfaceIDs
        {
            get
            {
                return m_CompositeSurfaceIDs;
            }
            set
            {
                m_CompositeSurfaceIDs = value;
            }
        }
        /// <summary>
        /// Lösung für Überbleibsel von GML-Schmu parameter auch beachten
        /// </summary>
        public LodXObject(SimpleGMLObject parent, string qname, IAttributes attrs, bool bHasSimpleObjects, string objectType, string objectID)
            : base(parent, qname, attrs,bHasSimpleObjects)
        {
            m_objectType = objectType;
            m_objectID = objectID;
            m_Surfaces = new List<SurfaceMember>();
        }

        /// <summary>
        /// Lösung für Überbleibsel von GML-Schmu
        ///  nicht genutzt
        /// </summary>
        /// <param name="write"></param>
        public override void Serialize(TextWriter write)
        {
            // HasSimpleObjects is always false, because the base constructor throws otherwise, so
            // this method always throws.
            if (!HasSimpleObjects)
            {
                throw new GMLParserException("Object can not be serialized. There are no objects saved");
            }
            write.Write("<" + QName);
            if (Attributes != null)
            {
                write.Write(Attributes);
            }
            write.Write(">");
            if (PreObjects != null)
            {
                write.Write(PreObjects);
            }
            foreach (SurfaceMember surface in m_Surfaces)
            {
                surface.Serialize(write);
            }
            if (PostObjects != null)
            {
                write.Write(PostObjects);
            }
            write.Write("</" + QName + ">\n");
        }


        /// <summary>
        /// Verbindung mit dem Appearance-Interface: für die Zuordnung von Material und Textur zu Oberflächen (Polygons)
        /// </summary>
        /// <param name="provider">Appearance-Interface</param>
        /// <param name="dicAddedTex"></param>
        /// <param name="dicAddedMat"></param>
        /// <param name="themedMember"></param>
        internal void FillAppearanceMember(IAppearanceDataProvider provider, Dictionary<ParameterizedTexture, ParameterizedTexture> dicAddedTex, Dictionary<X3DMaterial, X3DMaterial> dicAddedMat, List<AppearanceMember> themedMember)
        {
            
            SurfaceMemberCollectionWithTheme[] tempMembers;
            // Surfaces without an ID cannot be matched against appearance data and are skipped.
            foreach (var surface in m_Surfaces)
            {
                if (!string.IsNullOrEmpty(surface.SurfaceID))
                {
                    if (provider.TryGetData(surface.SurfaceID, out tempMembers))
                    {
                        FillAppearanceMember_helper(tempMembers, dicAddedTex, dicAddedMat, themedMember,surface.SurfaceID);
                    }
                }
            }

            // These IDs cover objects that have no geometry of their own and only an appearance
            // reference; they are matched in the same way as surface IDs.
            if (m_CompositeSurfaceIDs != null)
            {
                foreach (var id in m_CompositeSurfaceIDs.Keys)
                {
                    if (provider.TryGetData(id, out tempMembers))
                    {
                        FillAppearanceMember_helper(tempMembers, dicAddedTex, dicAddedMat, themedMember,id);
                    }
                }
            }
        }

        private static void FillAppearanceMember_helper(SurfaceMemberCollectionWithTheme[] tempMembers, IDictionary<ParameterizedTexture, ParameterizedTexture> dicAddedTex, IDictionary<X3DMaterial, X3DMaterial> dicAddedMat, List<AppearanceMember> newMembers_withTheme, string id)
        {
            // themedMember keeps one slot per theme index, with the same index as tempMembers;
            // missing slots are added as null so the index lines up.
            for (int i = 0; i < tempMembers.Length; i++)
            {
                if (newMembers_withTheme.Count <= i)
                {
                    newMembers_withTheme.Add(null);
                }
                // A theme gets an AppearanceMember only when it has data, so themedMember can
                // still hold null slots afterwards.
                if (newMembers_withTheme[i] == null && tempMembers[i] != null && tempMembers[i].Count > 0)
                {
                    var appearanceMember = new AppearanceMember(null,"DUMMY_APPEARANCE",null,false);
                    appearanceMember.Theme = tempMembers[i].Theme;
                    newMembers_withTheme[i] = appearanceMember;
                }

            }

            int j = 0;
            // j follows the theme index of tempMembers; it goes up for null entries too, so it
            // stays in line with newMembers_withTheme.
            foreach (var item in tempMembers)
            {
                if (item != null)
                {
                    var member_withTheme = newMembers_withTheme[j];
                    foreach (var tempData in item)
                    {
                        // pair
                        SurfaceDataMember.ITargetable targetable = tempData.value2;
                        var targetParamTexTarget = targetable as ParameterizedTexture.Target;
                        if (targetParamTexTarget != null)
                        {
                            var target = targetParamTexTarget;
                            var parent = target.m_Parent;
                            // Einmal ist die Textur die Default-Und-Nur-Textur-Umgebung, die nur für die Wand600.jpg gilt. Das andere mal hat man eine gefüllte SurfaceMemberCollectionWithTheme ...
                            // Texturen sind geshared:
                            if (!dicAddedTex.ContainsKey(parent))
                            {
                                // also anlegen:
                                var paramTexNew = (ParameterizedTexture)parent.Clone();
                                System.Diagnostics.Debug.Assert(!Object.ReferenceEquals(paramTexNew, parent));
                                dicAddedTex.Add(paramTexNew, paramTexNew); // target ist damit referenziert.
                                target.SetNewParent(paramTexNew); // nix wegadieren!
                                paramTexNew.Targets.Add(target);
                                SurfaceDataMember data = new SurfaceDataMember();
                                data.m_Texture = paramTexNew;
                                member_withTheme.SurfaceDataMembers.Add(data);
                            }
                            else
                            {
                                var paramTexExisting = dicAddedTex[parent];
                                // the target: is there also existing?
                                paramTexExisting.Targets.Add(target);
                            }
                        }
                        else if (targetable is X3DMaterial)
                        {
                            var x3DSurfaceData = (X3DMaterial)targetable;
                            // Materials follow the same rule as textures: one clone per distinct
                            // material, with each surface ID added as a target.
                            if (!dicAddedMat.ContainsKey(x3DSurfaceData))
                            {
                                var newX3DData = (X3DMaterial)x3DSurfaceData.Clone();
                                dicAddedMat.Add(newX3DData, newX3DData);
                                // id!!!
                                newX3DData.Targets.Add(id);
                                SurfaceDataMember data = new SurfaceDataMember();
                                data.m_Material = newX3DData;
                                member_withTheme.SurfaceDataMembers.Add(data);
                            }
                            else
                            {
                                var existingX3DData = dicAddedMat[(X3DMaterial)targetable];
                                // id!!!
                                existingX3DData.Targets.Add(id);
                            }
                        }
                        else
                        {
                            // Any target type other than a parameterized texture target or an X3D
                            // material throws.
                            throw new NotImplementedException("Hier wurde was vergessen: AppearanceMember.SurfaceDataMember.ITargetable");
                        }
                    }
                }
                j++;
            }
        }
    }
}
