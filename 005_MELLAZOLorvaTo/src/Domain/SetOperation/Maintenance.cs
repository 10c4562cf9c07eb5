/*
 * Holds the options for a maintenance run, which are two flags plus the inherited pkId. Update
 * copies both flags and the id from another instance, and CloneForSerialisation builds a new
 * object through the protected copy constructor, which calls Update.
 */
using System;

namespace MELLAZO.LorvaTo.Domain.SetOperation
{
    [Serializable]
    public class Maintenance : AbstractParentObjectLong
    {
        #region Constructors
        public Maintenance()
            : base()
        {
        }

        protected Maintenance(Maintenance info)
        {
            Update(info);
        }

        /// <summary>
        /// Overwrites this object's pkId, so afterward it refers to the same record as m.
        /// </summary>
        public virtual void Update(Maintenance m)
        {
            pkId = m.pkId;
            DoVacuumFull = m.DoVacuumFull;
            DeleteTexMatOrphan = m.DeleteTexMatOrphan;
        }

        #endregion

        #region Properties

        public virtual bool DoVacuumFull { set; get; }
        public virtual bool DeleteTexMatOrphan { set; get; }
        #endregion

        #region Methods

        public virtual Maintenance CloneForSerialisation()
        {
            Maintenance clone = new Maintenance(this);

            return clone;
        }

        #endregion

    }
}
