/*
 * Links implicit geometry instances to the prototypes they name by xlink, separately for each
 * CityModel. Three static maps keyed by model, all guarded by one lock, hold the known prototypes
 * by key, the instances still waiting for a prototype not yet parsed, and the prototypes added
 * since they were last fetched. AddInstance parks an instance whose prototype is unknown.
 * AddPrototype registers a prototype and hands back the instances that waited for it.
 * GetNewPrototypes drains the new list only once nothing waits, and EndModel drops all state of a
 * model.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using MelnoNo.Shared.Common_Classes;

namespace MELLAZO.GMLParser
{
    public static class ImplicitGeometryPool
    {
        /// <summary>
        /// One lock for all three maps. C# lock is reentrant, so the methods below can call the
        /// locking accessors while they already hold it.
        /// </summary>
        static readonly object _lockObj = new object();

        static readonly Dictionary<CityModel, Dictionary<string, LodXObject>> _dic_XLink_to_Geometry = new Dictionary<CityModel, Dictionary<string, LodXObject>>();
        //A dictonary opens up the possibility to use the mapping for n User Documents
        static Dictionary<CityModel, Dictionary<string, List<ImplicitGeometry>>> _dic_XLink_waiting_Geometrys = new Dictionary<CityModel, Dictionary<string, List<ImplicitGeometry>>>();
        /// <summary>
        /// Per model, prototypes in the order they were added, repeated keys included;
        /// GetNewPrototypes swaps it for an empty list.
        /// </summary>
        static readonly Dictionary<CityModel, List<Pair<string, LodXObject>>> _dic_NewPrototypes = new Dictionary<CityModel, List<Pair<string, LodXObject>>>();

        /// <summary>
        /// Returns the model's prototype map, creating and storing an empty one on first use so
        /// callers never get null; the two accessors below follow the same pattern.
        /// </summary>
        static Dictionary<string, LodXObject> dic_XLink_to_Geometry(CityModel model)
        {
            lock (_lockObj)
            {
                Dictionary<string, LodXObject> dic;
                if (!_dic_XLink_to_Geometry.TryGetValue(model, out dic))
                {
                    dic = new Dictionary<string, LodXObject>();
                    _dic_XLink_to_Geometry.Add(model, dic);
                }
                return dic;
            }
        }

        static Dictionary<string, List<ImplicitGeometry>> dic_XLink_waiting_Geometrys(CityModel model)
        {
            lock (_lockObj)
            {
                Dictionary<string, List<ImplicitGeometry>> dic;
                if (!_dic_XLink_waiting_Geometrys.TryGetValue(model, out dic))
                {
                    dic = new Dictionary<string, List<ImplicitGeometry>>();
                    _dic_XLink_waiting_Geometrys.Add(model, dic);
                }
                return dic;
            }
        }

        static List<Pair<string, LodXObject>> list_NewPrototypes(CityModel model)
        {
            lock (_lockObj)
            {
                List<Pair<string, LodXObject>> lstNewPrototypes;
                if (!_dic_NewPrototypes.TryGetValue(model, out lstNewPrototypes))
                {
                    lstNewPrototypes = new List<Pair<string, LodXObject>>();
                    _dic_NewPrototypes.Add(model, lstNewPrototypes);
                }
                return lstNewPrototypes;
            }
        }

        /// <summary>
        /// A null model is ignored; otherwise the model's entries are removed from all three maps,
        /// so a later call with the same model starts empty.
        /// </summary>
        internal static void EndModel(CityModel model)

        {
            if (model!=null)
            lock (_lockObj)
            {
                if (_dic_XLink_to_Geometry.ContainsKey(model))
                {
                    _dic_XLink_to_Geometry.Remove(model);
                }
                if (_dic_XLink_waiting_Geometrys.ContainsKey(model))
                {
                    _dic_XLink_waiting_Geometrys.Remove(model);
                }
                if (_dic_NewPrototypes.ContainsKey(model))
                {
                    _dic_NewPrototypes.Remove(model);
                }
            }
        }

        /// <summary>
        /// Returns the instances that were waiting for key and removes them from the waiting map,
        /// or null when none waited. Example: instances a and b naming "p1" arrive first, so the
        /// waiting map holds "p1" → [a, b]; AddPrototype(model, g, "p1", obj) returns [a, b] and
        /// leaves no entry for "p1".
        /// </summary>
        internal static List<ImplicitGeometry> AddPrototype(CityModel model, ImplicitGeometry geom, string key, LodXObject obj)
        {
            lock (_lockObj)
            {
                // Appended before the duplicate check, so a repeated key shows up twice in the
                // new-prototype list while the map keeps the first object.
                list_NewPrototypes(model).Add(new Pair<string, LodXObject>(key, obj));
                if (!dic_XLink_to_Geometry(model).ContainsKey(key))
                {
                    dic_XLink_to_Geometry(model).Add(key, obj);
                }
                else if (Debugger.IsAttached)
                {
                    //Dring im gleichen Document kann eigentlich nicht passieren
                    Debugger.Break();
                }
                List<ImplicitGeometry> lst;
                if (dic_XLink_waiting_Geometrys(model).TryGetValue(key, out lst))
                {
                    dic_XLink_waiting_Geometrys(model).Remove(key);
                }

                return lst;
            }
        }

        /// <summary>
        /// Prototypes must go through AddPrototype; passing one here throws. Only instances with no
        /// library object and a non-null xlink are tracked. If the xlink's prototype is already
        /// known nothing is stored; otherwise the instance joins the waiting list for that xlink,
        /// which is created on first use.
        /// </summary>
        internal static void AddInstance(CityModel model, ImplicitGeometry geom)
        {
            lock (_lockObj)
            {
                if (geom.IsPrototype)
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    throw new Exception("Unexpection state while parsing ImplicitGeometry");
                }

                if (geom.libraryObject == null && geom.ImplicitXLink != null)
                {
                    LodXObject xObj;

                    if (!dic_XLink_to_Geometry(model).TryGetValue(geom.ImplicitXLink, out xObj))
                    {//Wenn noch nicht gefunden in Liste ablegen, da bauen ab da eventuell wartend

                        List<ImplicitGeometry> waitingGeoms;
                        if (!dic_XLink_waiting_Geometrys(model).TryGetValue(geom.ImplicitXLink, out waitingGeoms))
                        {
                            waitingGeoms = new List<ImplicitGeometry>();
                            dic_XLink_waiting_Geometrys(model).Add(geom.ImplicitXLink, waitingGeoms);
                        }
                        waitingGeoms.Add(geom);

                    }
                }
            }
        }

        internal static bool AllInstancesHaveMappedPrototypes(CityModel model)
        {
            lock (_lockObj)
            {
                //Wenn alle Instanzen auf ein bereits vorhandenen Prototypen verweisen ist das Dic leer, dann kann im streaming gebaut werden
                if (_dic_XLink_waiting_Geometrys.Count == 0)
                {
                    return true;
                }
                // Reached only when some model has a waiting map; this accessor creates an empty
                // one for an unseen model, so such a model also yields true.
                return dic_XLink_waiting_Geometrys(model).Count == 0;
            }
        }

        /// <summary>
        /// Throws while any instance of the model still waits for its prototype. Otherwise returns
        /// the list collected since the previous call and installs a fresh empty one, so each
        /// prototype is handed out once; returns null when the model never had a list.
        /// </summary>
        public static List<Pair<string, LodXObject>> GetNewPrototypes(CityModel model)
        {
            List<Pair<string, LodXObject>> newPrototypes = null;
            lock (_lockObj)
            {
                if (!AllInstancesHaveMappedPrototypes(model))
                {
                    throw new Exception("There are implicit geometries without a prototype which is already parsed");
                }
                if (_dic_NewPrototypes.ContainsKey(model))
                {
                    newPrototypes = _dic_NewPrototypes[model];
                    _dic_NewPrototypes[model] = new List<Pair<string, LodXObject>>();
                }
            }
            return newPrototypes;
        }

        /// <summary>
        /// Returns null when model or xlink is null or the key is unknown; with a debugger
        /// attached, an unknown key also breaks into it.
        /// </summary>
        public static LodXObject GetLodXObject(CityModel model, string xlink)
        {
            LodXObject xObj = null;
            if (model != null)
            {
                if (xlink != null)
                {
                    if (!dic_XLink_to_Geometry(model).TryGetValue(xlink, out xObj) && Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                }
            }
            return xObj;

        }
    }
}
