/*
 * Pairs a type string with a Material and can make a detached copy of that pairing for
 * serialisation.
 */
using System;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain;

namespace MELLAZO.LorvaTo.Domain.Export
{
    [Serializable]
    public class ColorMapping: AbstractParentObjectLong
    {
        #region Constructors

        /// <summary>
        /// Creates an empty mapping; CloneForSerialisation uses this constructor and then fills in
        /// the copy.
        /// </summary>
        protected ColorMapping()
            : base()
        {
        }

        public ColorMapping(String strType, Material mat)
        {
            this.Type = strType;
            this.Material = mat;
        }

        #endregion Constructors

        #region Attributes

        public virtual String Type { get; set; }
        public virtual Material Material { get; set; }

        #endregion Attributes

        public virtual ColorMapping CloneForSerialisation()
        {
            ColorMapping mapping = new ColorMapping();
            mapping.Type = this.Type;
            // A null Material stays null; otherwise the material's own CloneForSerialisation
            // supplies the copy.
            mapping.Material = this.Material != null ?this.Material.CloneForSerialisation():null;
            return mapping;
        }
    }
}
