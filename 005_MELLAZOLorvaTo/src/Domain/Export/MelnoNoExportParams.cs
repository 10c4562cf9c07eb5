/*
 * Holds two terrain flags for the MelnoNo export on top of the shared export settings. The default
 * constructor fixes Format to MelnoNo, while the copy constructor and CloneForSerialisation both
 * go through Update, which copies the two flags before handing the rest to base.Update.
 */
using System;

namespace MELLAZO.LorvaTo.Domain.Export
{
    /// <summary>
    /// Export settings to export MelnoNo file
    /// </summary>
    [Serializable]
    public class MelnoNoExportParams : ExportParams
    {
        public MelnoNoExportParams()
            : base()
        {
            this.Format = ExportFormat.MelnoNo;
        }

        /// <summary>
        /// The argument must be a MelnoNoExportParams, or Update throws "Invalid type".
        /// </summary>
        public MelnoNoExportParams(ExportParams param)
            : this()
        {
            this.Update(param);
        }

        public virtual bool TerrainAsBuilding { get; set; }
        public virtual bool TerrainAsTIN { get; set; }

        public override void Update(ExportParams param)
        {
            if (!(param is MelnoNoExportParams))
                throw new Exception("Invalid type");

            this.TerrainAsBuilding = ((MelnoNoExportParams)param).TerrainAsBuilding;
            this.TerrainAsTIN = ((MelnoNoExportParams)param).TerrainAsTIN;

            base.Update(param);
        }

        /// <summary>
        /// The clone starts from the default constructor, and Update then overwrites it with this
        /// object's values.
        /// </summary>
        public override ExportParams CloneForSerialisation()
        {
            MelnoNoExportParams result = new MelnoNoExportParams(this);

            return result;
        }

    }
}
