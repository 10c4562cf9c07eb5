/*
 * Export parameters that target another set: they add a destination set and a flag about the
 * origin region to the base export parameters.
 */
using System;

using MELLAZO.LorvaTo.Domain.Data;

namespace MELLAZO.LorvaTo.Domain.Export
{
    [Serializable]
    public class AnotherSetExportParams : ExportParams
    {
        public AnotherSetExportParams()
        {
            Format = ExportFormat.AnotherSet;
        }

        private AnotherSetExportParams(AnotherSetExportParams cpy) : this()
        {
            Update(cpy);
        }

        public virtual void Update(AnotherSetExportParams export)
        {
            base.Update(export);
            
            Destination = export.Destination;
            DeleteOriginRegion = export.DeleteOriginRegion;
        }

        #region Properties
        public virtual AbstractSet Destination { get; set; }
        public virtual bool DeleteOriginRegion { get; set; }
        #endregion


        /// <summary>
        /// Copies through the private copy constructor, which sets Format and then copies the base
        /// and own fields, and replaces the shared Destination reference with its own serialisation
        /// clone when one is set.
        /// </summary>
        public override ExportParams CloneForSerialisation()
        {
            var cpy = new AnotherSetExportParams(this);
            
            if (this.Destination != null)
                cpy.Destination = this.Destination.CloneForSerialisation();
            
            return cpy;
        }
    }


}
