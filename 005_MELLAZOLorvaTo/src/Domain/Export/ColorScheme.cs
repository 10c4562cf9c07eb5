/*
 * Maps type names such as surface kinds or lod levels to materials for one owner. A scheme built
 * with a session gets seven default mappings, each with a material obtained through
 * Data.Material.GetMaterial with a default specular colour. Update with a dictionary of colours
 * then brings the list in line with that dictionary, and CloneForSerialisation copies the scheme,
 * its owner and each mapping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using NHibernate;

using MELLAZO.LorvaTo.Domain.Data.Components;

namespace MELLAZO.LorvaTo.Domain.Export
{
    /// <summary>
    /// Stores a collection of associated colors. Whenever color information is needed:
    /// search the scheme.
    /// </summary>
    [Serializable]
    public class ColorScheme : AbstractParentObjectLong
    {
        /// <summary>
        /// Starts with an empty mapping list, so Update and Add work on a new scheme right away.
        /// </summary>
        public ColorScheme()
        {
            Mappings = new List<ColorMapping>();
        }

        public ColorScheme(ColorScheme scheme) : this()
        {
            Update(scheme);
        }

        /// <summary>
        /// Clears this scheme's list before copying, so mappings never pile up; new ColorMapping
        /// objects are made, but they point at the same Material instances as the source.
        /// </summary>
        public virtual void Update(ColorScheme scheme)
        {
            Owner = scheme.Owner;
            Name = scheme.Name;
            Mappings.Clear();
            foreach (var c in scheme.Mappings)
            {
                this.Mappings.Add(new ColorMapping(c.Type, c.Material));
            }
        }

        /// <summary>
        /// Registers seven mappings in this order: WallSurface, GroundSurface, RoofSurface, then
        /// lod1 to lod4; WallSurface and all four lod entries ask for the same diffuse colour (200,
        /// 200, 145).
        /// </summary>
        public ColorScheme(ISession session, Administration.ModelOwner owner, string strName) : this()
        {
            Name = strName;
            Owner = owner;

            // these are the types that we need to get color information for
            var colWall = new ColorValue(200, 200, 145);
            var matWallSurface = GetMaterial(session, owner, colWall);
            Mappings.Add(new ColorMapping("WallSurface", matWallSurface));

            var colGround = new ColorValue(96, 96, 96);
            var matGroundSurface = GetMaterial(session, owner, colGround);
            Mappings.Add(new ColorMapping("GroundSurface", matGroundSurface));

            var colRoof = new ColorValue(200, 48, 26);
            var matRoofSurface = GetMaterial(session, owner, colRoof);
            Mappings.Add(new ColorMapping("RoofSurface", matRoofSurface));

            var color = new ColorValue(200, 200, 145);
            var m = GetMaterial(session, owner, color);
            Mappings.Add(new ColorMapping("lod1", m));

            color = new ColorValue(200, 200, 145);
            m = GetMaterial(session, owner, color);
            Mappings.Add(new ColorMapping("lod2", m));

            color = new ColorValue(200, 200, 145);
            m = GetMaterial(session, owner, color);
            Mappings.Add(new ColorMapping("lod3", m));

            color = new ColorValue(200, 200, 145);
            m = GetMaterial(session, owner, color);
            Mappings.Add(new ColorMapping("lod4", m));
        }

        /// <summary>
        /// Every scheme material uses a default-constructed ColorValue as specular, so only the
        /// diffuse colour differs between them.
        /// </summary>
        private static Data.Material GetMaterial(ISession session, Administration.ModelOwner owner, ColorValue diffuse)
        {
            var specular = new ColorValue();
            return Data.Material.GetMaterial(session, owner, diffuse, specular);
        }

        #region Properties
        public virtual Administration.ModelOwner Owner { get; set; }
        public virtual string Name { get; set; }
        public virtual IList<ColorMapping> Mappings { get; set; }
        #endregion

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Updates materials according to the provided dictionary of type-color pairs.
        /// Materials for new types will be created. Materials for types that do not exist
        /// in the dictonary will be deleted.
        /// </summary>
        public virtual void Update(ISession session, IDictionary<string, Color> dicMappings)
        {
            // Only R, G and B of each Color are used and alpha is dropped. For example, mappings
            // [A, B, C] with keys {A, C, D} become [A, B, C, D] after the first loop and [A, C, D]
            // after the second; an empty dictionary removes every mapping.
            ColorMapping mapping;

            // update existing types and add new types
            foreach (var kvp in dicMappings)
            {
                mapping = GetMapping(kvp.Key);
                if (mapping != null)
                {
                    mapping.Material = GetMaterial(session, Owner, new ColorValue(kvp.Value.R, kvp.Value.G, kvp.Value.B));
                }
                else
                {
                    mapping = new ColorMapping(kvp.Key, GetMaterial(session, Owner, new ColorValue(kvp.Value.R, kvp.Value.G, kvp.Value.B)));
                    Mappings.Add(mapping);
                }
            } // update types

            // delete materials for types that don't exist anymore
            for (int i = 0; i < Mappings.Count; )
            {
                ColorMapping map = Mappings[i];
                if (ContainsKey(dicMappings, map.Type))
                {
                    i++;
                    continue;
                }

                // RemoveAt shifts later items down, so i stays put here and advances only when a
                // mapping is kept; advancing after a removal would skip the next item.
                Mappings.RemoveAt(i);
            }
        }

        /// <summary>
        /// The copy constructor already copies Name, Owner and the mappings; the lines after it
        /// replace Owner with its own serialisation clone and swap in a list of cloned mappings, so
        /// the result shares no mapping objects with this scheme.
        /// </summary>
        public virtual ColorScheme CloneForSerialisation()
        {
            var cpy = new ColorScheme(this);
            cpy.Name = Name;
            cpy.Owner = this.Owner != null ? Owner.CloneForSerialisation() : null;
            
            var mappings = new List<ColorMapping>(Mappings.Count);
            
            foreach (var c in Mappings)
            {
                mappings.Add(c.CloneForSerialisation());
            }
            cpy.Mappings = mappings;
            return cpy;
        }

        /// <summary>
        /// Linear scan using string Equals, which is ordinal and case-sensitive whatever comparer
        /// the dictionary itself uses.
        /// </summary>
        private static bool ContainsKey(IDictionary<string, Color> dicMappings, string strSearchKey)
        {
            foreach (var key in dicMappings.Keys)
            {
                if (key.Equals(strSearchKey))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first mapping whose Type equals strType exactly, or null, which Update takes
        /// as a new type to add.
        /// </summary>
        private ColorMapping GetMapping(string strType)
        {
            foreach (var map in Mappings)
            {
                if (map.Type.Equals(strType))
                    return map;
            }
            return null;
        }
    }
}
