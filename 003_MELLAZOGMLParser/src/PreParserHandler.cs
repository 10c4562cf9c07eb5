/*
 * Serves as the chunk receiver for a parsing pass with chunk sizes of 1, and afterwards as the
 * appearance data provider. OnCityObjectMemberChunkParsed records appearance themes and, for each
 * city object ID and each new implicit-geometry prototype, the IDs of its directly defined
 * surfaces. OnAppearanceChunkParsed indexes every material target and texture target of global
 * appearance under a (target ID, theme) key. TryGetData and TryGetBuildingAppearances answer
 * lookups from these indexes, so they only find what that pass has already recorded.
 * TryGetBuildingAppearances rebuilds a per-object appearance for each theme by gathering the
 * entries of the object's surfaces. OnModelReady collects the model's SRS names.
 */
namespace MELLAZO.GMLParser
{
    using MelnoNo.Shared.Common_Classes;
    using System;
    using System.Collections.Generic;
    using MELLAZO.LorvaTo.Interfaces.Import;
    using System.Diagnostics;

    public class PreParserHandler : IGMLParserChunkReceiver, IPreParseResultProvider, IAppearanceDataProvider
    {
        private string m_AppearancePrefix;
        private string m_GMLPrefix;
        /// <summary>
        /// Key is (target surface ID, theme). Each value collects (surface data member, material or
        /// texture target) pairs from every appearance chunk that named that target in that theme.
        /// </summary>
        private readonly Dictionary<Pair<string>, MELLAZO.GMLParser.SurfaceMemberCollectionWithTheme> m_TargetsWithAppearance;
        /// <summary>
        /// City object or prototype ID mapped to its direct surface IDs. The first list stored for
        /// an ID is kept, and later ones are ignored.
        /// </summary>
        private readonly Dictionary<string, List<string>> m_dicSurfacesFromBuilding;
        private bool m_bHasGlobalAppearance;
        /// <summary>
        /// Starts true and can only turn false, through
        /// CheckIfAllGlobalAppearanceBelongToPriorBuilding. While true, surface IDs are also
        /// recorded in m_dicLastSurfacesFromBuilding.
        /// </summary>
        private bool m_bAllGlobalAppearanceBelongToPriorBuilding;
        /// <summary>
        /// Used as a set of surface IDs from the most recent city object chunk, with all values
        /// null. It is cleared at the start of each chunk.
        /// </summary>
        private readonly Dictionary<string, string> m_dicLastSurfacesFromBuilding;
        public readonly string m_AppearanceTheme;
        private bool m_bIsModelTextured;
        /// <summary>
        /// Every theme seen, including "NoTheme", in first-seen order. The position of a theme here
        /// is its slot in the arrays returned by both lookup methods.
        /// </summary>
        private readonly List<string> m_WithNoThemeAppearanceThemes;
        private readonly List<string> m_WithoutNoThemeAppearanceThemes;
        private readonly List<string> m_SrsNames;

        public PreParserHandler(string appearanceDataProvider_AppearanceTheme)
        {
            m_AppearanceTheme = appearanceDataProvider_AppearanceTheme;
            m_TargetsWithAppearance = new Dictionary<Pair<string>, MELLAZO.GMLParser.SurfaceMemberCollectionWithTheme>();
            m_dicSurfacesFromBuilding = new Dictionary<string, List<string>>();
            m_dicLastSurfacesFromBuilding = new Dictionary<string, string>();
            m_WithNoThemeAppearanceThemes = new List<string>();
            m_WithoutNoThemeAppearanceThemes = new List<string>();
            m_SrsNames = new List<string>();
            m_bIsModelTextured = false;
            AppearancePrefix = "";
            GMLPrefix = "";
            m_bHasGlobalAppearance = false;
            m_bAllGlobalAppearanceBelongToPriorBuilding = true;
        }

        public bool bIsModelTextured
        {
            get { return m_bIsModelTextured; }
        }

        public List<string> AppearanceThemesWithoutNoTheme
        {
            get { return m_WithoutNoThemeAppearanceThemes; }
        }

        public List<string> AppearanceThemesWithNoTheme
        {
            get { return m_WithNoThemeAppearanceThemes; }
        }

        public List<string> SrsNames
        {
            get
            {
                return m_SrsNames;
            }
        }

        /// <summary>
        /// With chunk sizes of 1, AddToSurfaceDataMembers flushes whenever the appearance already
        /// holds one member. So each flush it performs hands over a single surface data member,
        /// together with the city objects parsed before it.
        /// </summary>
        public int CityObjectMemberChunkSize
        {
            get { return 1; }
        }

        public int AppearanceChunkSize
        {
            get { return 1; }
        }

        public bool FlushOnReliefFeature
        {
            get { return true; }
        }

        /// <summary>
        /// False keeps materials and parameterized textures of global appearance, so they can be
        /// indexed below.
        /// </summary>
        public bool OnlyParseSurfaceDataMemberWithTerrainTexture
        {
            get { return false; }
        }

        /// <summary>
        /// Generic3DObjects found directly inside a CityObjectGroup are appended to the caller's
        /// chunks list itself, so the second loop covers them too. Only one level is expanded:
        /// groups nested in groups are not searched.
        /// </summary>
        public void OnCityObjectMemberChunkParsed(CityModel model, List<CityObjectMember> chunks)
        {
            // Suche in CityObjectGruop Generic3DObjects // 
            List<CityObjectMember> lAppendList = null;

            foreach (CityObjectMember o in chunks)
            {
                if (o is CityObjectGroup)
                {
                    CityObjectGroup cog = (CityObjectGroup)o;

                    foreach (GroupMember gm in cog.GroupMember)
                    {
                        if (gm.GMLObject is Generic3DObject)
                        {
                            if (lAppendList == null)
                            {
                                lAppendList = new List<CityObjectMember>();
                            }

                            lAppendList.Add(gm.GMLObject);
                        }
                    }
                }
            }

            if (lAppendList != null)
            {
                chunks.AddRange(lAppendList);
            }

            // Durchsuche Generic3DObjects // 
            m_dicLastSurfacesFromBuilding.Clear();
            foreach (CityObjectMember o in chunks)
            {
                if (o is Generic3DObject)
                {
                    Generic3DObject g = (Generic3DObject)o;

                    if (g.AppearanceMember != null)
                    {
                        m_bIsModelTextured = true;
                        foreach (AppearanceMember appearance in g.AppearanceMember)
                        {
                            // "NoTheme" enters only the with-NoTheme list. Example: appearances
                            // themed "NoTheme" and then "summer" give the with-list [NoTheme,
                            // summer] and the without-list [summer].
                            if (appearance.Theme != AppearanceMember.StandardTheme && !m_WithoutNoThemeAppearanceThemes.Contains(appearance.Theme))
                            {
                                m_WithoutNoThemeAppearanceThemes.Add(appearance.Theme);
                            }
                            if (!m_WithNoThemeAppearanceThemes.Contains(appearance.Theme))
                            {
                                m_WithNoThemeAppearanceThemes.Add(appearance.Theme);
                            }
                        }
                    }

                    // Local Appearance hängt in Walls/Roofs/Grounds usw. Deshalb muss man diese herausfinden, wenn 
                    // deren Eltern Building/Bridge/CityObject heissen, weil dann die Daten zum rekonstruieren der local appearance
                    // vorliegen
                    string id = g.m_ID;
                    // Objects without an ID, or without any direct surface IDs, are not recorded.
                    // TryGetBuildingAppearances then returns false for them.
                    if (!string.IsNullOrEmpty(id))
                    {
                        List<string> l = new List<string>();
                        addSurfacesToList(g, l);
                        if (l.Count > 0)
                        {
                            if (!m_dicSurfacesFromBuilding.ContainsKey(id))
                            {
                                m_dicSurfacesFromBuilding.Add(id, l);
                            }
                        }
                    }
                }
            }

            // Durchsuche Prototypes von Generic3DObjects //
            {
                // Prototypes returned by GetNewPrototypes are keyed by their own ID under the same
                // rules. Their surfaces also enter the last-chunk set through the helper.
                List<Pair<string, LodXObject>> lPrototypes = MELLAZO.GMLParser.ImplicitGeometryPool.GetNewPrototypes(model);
                if (lPrototypes != null)
                {
                    foreach (Pair<string, LodXObject> pair in lPrototypes)
                    {
                        string id = pair.value1;
                        LodXObject o = pair.value2;
                        List<string> l = new List<string>();
                        addSurfacesToDictionaries_Helper(o, l);
                        if (l.Count > 0 && !m_dicSurfacesFromBuilding.ContainsKey(id))
                        {
                            m_dicSurfacesFromBuilding.Add(id, l);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects surfaces from each non-null LOD geometry. It then covers the four LOD slots of
        /// every boundedBy surface, including the opening geometries in each slot.
        /// </summary>
        private void addSurfacesToList(Generic3DObject o, List<string> list)
        {
            foreach (LodXObject l in o.LODXObject)
            {
                if (l == null)
                {
                    continue;
                }

                addSurfacesToDictionaries_Helper(l, list);
            }

            foreach (BoundedBy b in o.LODBoundedBy)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (b.LodXObject[i] != null)
                    {
                        addSurfacesToDictionaries_Helper(b.LodXObject[i], list);
                    }
                    if (b.LodXOpenings[i] != null)
                    {
                        foreach (LodXObject l in b.LodXOpenings[i])
                        {
                            addSurfacesToDictionaries_Helper(l, list);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only surfaces with their own ID and no xlink are listed. While the global-appearance
        /// flag is still true, each ID also goes into the last-chunk set, where duplicates are
        /// skipped.
        /// </summary>
        private void addSurfacesToDictionaries_Helper(LodXObject o, List<string> list)
        {
            // bei Surface-Objekten, die Links zu einem anderem solchen Objekt sind (via xlinkhref) besteht kein Grund, die
            // Abhängigkeit der global und local Appearance zur Building/Bridge/CityObject zu lockern. Übrig bleiben nur die
            // direkten Surfaces
            foreach (SurfaceMember s in o.Surfaces)
            {
                if (s.xlinkhref == null && s.SurfaceID != null)
                {
                    list.Add(s.SurfaceID);
                    if (m_bAllGlobalAppearanceBelongToPriorBuilding)
                    {
                        if (!m_dicLastSurfacesFromBuilding.ContainsKey(s.SurfaceID))
                        {
                            m_dicLastSurfacesFromBuilding.Add(s.SurfaceID, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both callers add the key to m_TargetsWithAppearance before calling, so the third
        /// condition holds at those calls. The flag therefore falls, for good, as soon as one
        /// global-appearance target is not among the surfaces recorded from the latest city object
        /// chunk.
        /// </summary>
        private void CheckIfAllGlobalAppearanceBelongToPriorBuilding(Pair<string> tarApp)
        {
            if (m_bAllGlobalAppearanceBelongToPriorBuilding && // hier muss checkGlobal vorher true sein, weil sonst braucht man dieses Ergebnis nicht mehr
                !m_dicLastSurfacesFromBuilding.ContainsKey(tarApp.value1) && // wenn value1 vorher bei Building-Surfaces auftaucht, dann ist dieser Check bereits erledigt
                m_TargetsWithAppearance.ContainsKey(tarApp)) // wenn sich Targets dublizieren, ist die Appearance für dieses Target in mehreren Appearance-Strukturen enthalten)
                                                             // Globale Appearances haben nur aus cityObjectMembers Building/Bridge/CityObject, weil diese sonst als lokale Appearance behandelt werden
            {
                m_bAllGlobalAppearanceBelongToPriorBuilding = false;
            }
        }

        /// <summary>
        /// Indexes one global appearance chunk. Each material target is paired with the material
        /// itself, while each texture target is paired with that individual Target object. Example:
        /// a material targeting "#s1" and "#s2" in theme "summer" creates or extends the keys (#s1,
        /// summer) and (#s2, summer), both referring to the same surface data member. A later chunk
        /// naming #s1 in summer appends to the existing entry instead of replacing it.
        /// </summary>
        public void OnAppearanceChunkParsed(AppearanceMember chunks)
        {
            m_bHasGlobalAppearance = true;
            m_bIsModelTextured = true;

            if (chunks.Theme != AppearanceMember.StandardTheme && !m_WithoutNoThemeAppearanceThemes.Contains(chunks.Theme))
            {
                m_WithoutNoThemeAppearanceThemes.Add(chunks.Theme);
            }
            if (!m_WithNoThemeAppearanceThemes.Contains(chunks.Theme))
            {
                m_WithNoThemeAppearanceThemes.Add(chunks.Theme);
            }
            foreach (SurfaceDataMember sdm in chunks.SurfaceDataMembers)
            {
                if (sdm.HasMaterial())
                {
                    foreach (string s in sdm.m_Material.Targets)
                    {
                        Pair<string> ta = new Pair<string>(s, chunks.Theme);
                        Pair<SurfaceDataMember, SurfaceDataMember.ITargetable> p = new Pair<SurfaceDataMember, SurfaceDataMember.ITargetable>(sdm, sdm.m_Material);
                        SurfaceMemberCollectionWithTheme list;
                        list = new MELLAZO.GMLParser.SurfaceMemberCollectionWithTheme(chunks.Theme);
                        list.Add(p);

                        if (!m_TargetsWithAppearance.ContainsKey(ta))
                        {
                            m_TargetsWithAppearance.Add(ta, list);
                        }
                        else
                        {
                            m_TargetsWithAppearance[ta].AddRange(list);
                        }
                        CheckIfAllGlobalAppearanceBelongToPriorBuilding(ta);
                    }
                }

                if (sdm.HasTexture())
                {
                    foreach (ParameterizedTexture.Target t in sdm.m_Texture.Targets)
                    {
                        Pair<string> ta = new Pair<string>(t.sTarget, chunks.Theme);
                        Pair<SurfaceDataMember, SurfaceDataMember.ITargetable> p = new Pair<SurfaceDataMember, SurfaceDataMember.ITargetable>(sdm, t);
                        SurfaceMemberCollectionWithTheme list;
                        list = new MELLAZO.GMLParser.SurfaceMemberCollectionWithTheme(chunks.Theme);
                        list.Add(p);

                        if (!m_TargetsWithAppearance.ContainsKey(ta))
                        {
                            m_TargetsWithAppearance.Add(ta, list);
                        }
                        else
                        {
                            m_TargetsWithAppearance[ta].AddRange(list);
                        }
                        CheckIfAllGlobalAppearanceBelongToPriorBuilding(ta);
                    }
                }

                sdm.HasGeoReferencedTexture();
            }
        }

        /// <summary>
        /// Names are appended rather than replaced, so each call adds the model's names again.
        /// </summary>
        public void OnModelReady(CityModel model)
        {
            m_SrsNames.AddRange(model.SrsNames);
            
        }

        /// <summary>
        /// Appends ":" to any non-empty value: "app" becomes "app:", while null or "" is stored
        /// unchanged. The constructor sets "", so the getter starts out returning an empty string.
        /// </summary>
        public string AppearancePrefix
        {
            set
            {
                m_AppearancePrefix = value;
                if (!string.IsNullOrEmpty(m_AppearancePrefix))
                {
                    m_AppearancePrefix += ":";
                }
            }

            get { return m_AppearancePrefix; }
        }

        public string GMLPrefix
        {
            set
            {
                m_GMLPrefix = value;
                if (!string.IsNullOrEmpty(m_GMLPrefix))
                {
                    m_GMLPrefix += ":";
                }
            }

            get { return m_GMLPrefix; }
        }

        public string GetAppearanceTheme()
        {
            return m_AppearanceTheme;
        }

        /// <summary>
        /// Builds an array with one slot per known theme, where the slot index is the theme's
        /// position in m_WithNoThemeAppearanceThemes. Themes without data leave their slot null.
        /// Example: with themes [NoTheme, summer] and data only under summer, members is [null,
        /// collection] and the result is true. With no match at all, members stays null.
        /// </summary>
        public bool TryGetData(string target, out SurfaceMemberCollectionWithTheme[] members)
        {
            members = null;
            int cResults = 0;
            int index = 0;
            foreach (string s in m_WithNoThemeAppearanceThemes)
            {
                Pair<string> pair = new Pair<string>(target, s);
                SurfaceMemberCollectionWithTheme m;
                if (TryGetData(pair, out m))
                {
                    if (members == null)
                    {
                        members = new SurfaceMemberCollectionWithTheme[m_WithNoThemeAppearanceThemes.Count];
                    }
                    cResults++;
                    members[index] = m;
                }
                index++;
            }
            return cResults > 0;
        }

        /// <summary>
        /// Returns false without a lookup while nothing has been indexed or when the target ID is
        /// null.
        /// </summary>
        public bool TryGetData(Pair<string> tarApp, out SurfaceMemberCollectionWithTheme member)
        {
            if (m_TargetsWithAppearance == null || m_TargetsWithAppearance.Count == 0 || tarApp.value1 == null)
            {
                member = null;
                return false;
            }

            return m_TargetsWithAppearance.TryGetValue(tarApp, out member);
        }

        /// <summary>
        /// Diese Funktion rekonstruiert die lokale Appearance eines Buildings/CityObjects/Bridges aus den Daten
        /// der globalen Appearance, getrennt nach Theme.
        /// </summary>
        /// <param name="buildingId">Die ID eines Buildings/CityObjects/Bridges, dessen lokale appearance 
        /// rekonstruiert werden soll</param>
        public bool TryGetBuildingAppearances(string buildingId, out BuildingAppearanceCollectionWithTheme[] appearances)
        {
            // For an ID never recorded by the chunk pass, appearances is null and the result is
            // false.
            List<string> surfSort;
            if (!m_dicSurfacesFromBuilding.TryGetValue(buildingId, out surfSort))
            {
                appearances = null;
                return false;
            }

            bool bAtLeastOneUsable = false;
            // Uses the same slot layout as TryGetData: one entry per known theme, left null when
            // no surface of the object has data in that theme.
            appearances = new BuildingAppearanceCollectionWithTheme[m_WithNoThemeAppearanceThemes.Count];
            int i = 0;
            foreach (string theme in m_WithNoThemeAppearanceThemes)
            {
                BuildingAppearanceCollectionWithTheme surfDatDict = new BuildingAppearanceCollectionWithTheme(theme);
                // Groups the surfaces' entries by their original global SurfaceDataMember, within
                // one theme. On first sight of a member, a new SurfaceDataMember is built from a
                // clone of its material, a clone of its texture, or both. Each clone receives the
                // current surface ID or a re-parented clone of the matching texture target, and
                // the clones are recorded in list.
                Dictionary<SurfaceDataMember, List<SurfaceDataMember.ITargetable>> dictAll =
                    new Dictionary<SurfaceDataMember, List<SurfaceDataMember.ITargetable>>(); ;
                foreach (string tar in surfSort)
                {
                    Pair<string> pair = new Pair<string>(tar, theme);
                    SurfaceMemberCollectionWithTheme surfaces;
                    if (TryGetData(pair, out surfaces))
                    {
                        foreach (Pair<SurfaceDataMember, SurfaceDataMember.ITargetable> pairSurfacesWithTarget in surfaces)
                        {
                            List<SurfaceDataMember.ITargetable> list;
                            if (dictAll.TryGetValue(pairSurfacesWithTarget.value1, out list) == false)
                            {
                                list = new List<SurfaceDataMember.ITargetable>();
                                dictAll.Add(pairSurfacesWithTarget.value1, list);

                                SurfaceDataMember surfaceDataMember = new SurfaceDataMember();

                                if (pairSurfacesWithTarget.value1.HasMaterial())
                                {
                                    MELLAZO.GMLParser.X3DMaterial matN = (MELLAZO.GMLParser.X3DMaterial)pairSurfacesWithTarget.value1.m_Material.Clone();
                                    matN.Targets.Add(tar);
                                    list.Add(matN);

                                    surfaceDataMember.m_Material = matN;
                                }
                                if (pairSurfacesWithTarget.value1.HasTexture())
                                {
                                    ParameterizedTexture texN = (ParameterizedTexture)pairSurfacesWithTarget.value1.Texture.Clone();
                                    ParameterizedTexture.Target target2 = (ParameterizedTexture.Target)pairSurfacesWithTarget.value2;
                                    ParameterizedTexture.Target targetN = (ParameterizedTexture.Target)target2.Clone();
                                    targetN.SetNewParent(texN);
                                    texN.m_Targets.Add(targetN);
                                    list.Add(targetN);

                                    surfaceDataMember.m_Texture = texN;
                                }

                                surfDatDict.Add(new Pair<SurfaceDataMember, List<SurfaceDataMember.ITargetable>>(surfaceDataMember, list));
                            }
                            else
                            {
                                // Later surfaces that share the same original member are added to
                                // the clone already built for it. A material target goes to the
                                // cloned material equal to the original. The original texture
                                // target goes to the target list of the parent texture it matches.
                                bool added = false;
                                foreach (var v in list)
                                {
                                    if (v is MELLAZO.GMLParser.X3DMaterial)
                                    {
                                        var m = v as MELLAZO.GMLParser.X3DMaterial;
                                        if (m.Equals(pairSurfacesWithTarget.value1.Material))
                                        {
                                            m.Targets.Add(tar);
                                            added = true;
                                            break;
                                        }
                                    }
                                    else if (v is ParameterizedTexture.Target)
                                    {
                                        var m = v as ParameterizedTexture.Target;
                                        if (m.m_Parent.Equals(pairSurfacesWithTarget.value1.Texture))
                                        {
                                            m.m_Parent.Targets.Add((ParameterizedTexture.Target)pairSurfacesWithTarget.value2);
                                            added = true;
                                        }
                                    }
                                }

                                // If neither a matching material nor a matching texture is found,
                                // an attached debugger is stopped and an exception is thrown.
                                if (added == false)
                                {
                                    if (Debugger.IsAttached)
                                    {
                                        Debugger.Break();
                                    }

                                    throw new Exception("Schiefgelaufen beim zusammenbauen lokaler appearance aus globaler appearance");
                                }
                            }
                        }
                    }
                }
                // Example: building B with surfaces s1 and s2, and one material targeting both in
                // theme "summer". This yields, in the summer slot, one new SurfaceDataMember whose
                // cloned material received s1 and then s2.
                if (surfDatDict.Count > 0)
                {
                    appearances[i] = surfDatDict;
                    bAtLeastOneUsable = true;
                }
                i++;
            }

            return bAtLeastOneUsable;
        }
    }
}
