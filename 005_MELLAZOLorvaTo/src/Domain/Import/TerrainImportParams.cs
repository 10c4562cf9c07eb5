/*
 * Terrain import settings on top of ImportParams: source files, a sampling step and a TIN
 * coarsening setting. The copy constructor applies the defaults and then Update, which shares the
 * source file list with the original. CloneForSerialisation replaces that shared list with new
 * SourceFile clones.
 */
using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Export;


namespace MELLAZO.LorvaTo.Domain.Import
{
    [Serializable]
    public class TerrainImportParams : ImportParams
    {
        #region Construction

        /// <summary>
        /// Defaults: terrain format, empty file list, sampling step 1, no coarsening.
        /// </summary>
        public TerrainImportParams()
        {
            Format = ImportFormat.Terrain;
            SourceFiles = new List<SourceFile>();
            SamplingStep = 1;
            CoarseTIN = TINCoarsenParameterSet.No_coarse;
        }

        public TerrainImportParams(TerrainImportParams param)
            : this()
        {
            Update(param);
        }

        #endregion Construction


        #region Public Methods

        public override void Update(ImportParams param)
        {
            // Any other ImportParams subtype is rejected before any base field is touched.
            if (!(param is TerrainImportParams)) throw new Exception("Invalid type");

            base.Update(param);

            // The list reference is shared, so adding a file to the copy also adds it to the
            // original.
            SourceFiles = ((TerrainImportParams)param).SourceFiles;
            SamplingStep = ((TerrainImportParams)param).SamplingStep;
            CoarseTIN = ((TerrainImportParams)param).CoarseTIN;
        }

        #endregion Public Methods


        #region Public Properties

        public virtual IList<SourceFile> SourceFiles { get; protected set; }

        public virtual int SamplingStep { get; set; }

        public virtual TINCoarsenParameterSet CoarseTIN { get; set; }

        #endregion Public Properties


        #region Public Methods

        public override ImportParams CloneForSerialisation()
        {
            TerrainImportParams tip = new TerrainImportParams(this);
            // When the list is null, the clone keeps the null it got from Update.
            if (SourceFiles != null)
            {
                // E.g. two source files give a new list of two clones, each with ImportParams
                // null; the original list is left unchanged.
                tip.SourceFiles = new List<SourceFile>(this.SourceFiles.Count);
                foreach (var s in SourceFiles)
                {
                    tip.SourceFiles.Add(s.CloneForSerialisation());
                }
            }

            return tip;
        }
        #endregion Public Methods
    }
}
