/*
 * Base for export settings that hold a format, a model name and description, and an upper limit
 * for zip size. Update copies these fields and pkId from another instance. The copy constructor
 * goes through Update, so subclasses can build CloneForSerialisation on it.
 */
using System;

namespace MELLAZO.LorvaTo.Domain.Export
{
    [Serializable]
    public abstract class ExportParams : AbstractParentObjectLong
    {
        public abstract ExportParams CloneForSerialisation();

        protected ExportParams() {  }

        protected ExportParams(ExportParams param)
        {
            Update(param);
        }

        /// <summary>
        /// Update is virtual, so when the copy constructor calls it a subclass override runs before
        /// that subclass's constructor body.
        /// </summary>
        public virtual void Update(ExportParams param)
        {
            pkId = param.pkId;
            Format = param.Format;
            ModelName = param.ModelName;
            ModelDescription = param.ModelDescription;
            ZipSize = param.ZipSize;
        }

        /// <summary>
        /// Exportform
        /// </summary>
        public virtual ExportFormat Format
        {
            get;
            // Only this class and its subclasses can set Format, for example through Update.
            protected set;
        }

        /// <summary>
        /// Modellbezeichnung
        /// </summary>
        public virtual string ModelName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Modellbeschreibung
        /// </summary>
        public virtual string ModelDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Obergrenze für Zip-Dateigröße
        /// </summary>
        public virtual int ZipSize
        {
            get;
            set;
        }
    }
}
