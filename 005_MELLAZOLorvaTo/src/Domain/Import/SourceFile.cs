/*
 * SourceFile records one input file of an import together with the parameters it belongs to; Name
 * is computed from Filename on each read. CloneForSerialisation keeps pkId and Filename but drops
 * the ImportParams link.
 */
using System;
using System.IO;

namespace MELLAZO.LorvaTo.Domain.Import
{
    [Serializable]
    public class SourceFile : AbstractParentObjectLong
    {
        #region Construction

        protected SourceFile() {}
        public SourceFile(ImportParams importParams, string strFilename)
        {
            ImportParams = importParams;
            Filename = strFilename;
        }

        #endregion Construction


        #region Public Properties

        /// <summary>
        /// E.g. Filename "C:\in\a.tif" gives Name "a.tif".
        /// </summary>
        public virtual string Name { get { return Path.GetFileName(Filename); } }

        public virtual string Filename { get; set; }

        public virtual ImportParams ImportParams { get; protected set; }

        #endregion Public Properties


        #region Public Methods

        public virtual SourceFile CloneForSerialisation()
        {
            SourceFile sf = new SourceFile();
            sf.pkId = this.pkId;
            sf.Filename = this.Filename;
            // The clone has no link back to the params object whose list holds it.
            sf.ImportParams = null;

            return sf;
        }
        #endregion Public Methods
    }
}
