using System;

using NHibernate;

using MELLAZO.LorvaTo.Domain.Data;

using static MELLAZO.LorvaTo.Tools;


namespace MELLAZO.LorvaTo.Domain
{
    /// <summary>
    /// Generic base object of each object that can have child objects. It generates a
    /// unique ID for its child objects by concatentating ID of the parent and the newly
    /// generated ID.
    /// </summary>
    [Serializable]
    public abstract class AbstractParentObject : IAbstractParentObject
    {
        /// <summary>
        /// pkId stays null until assigned, and Equals below depends only on pkId.
        /// </summary>
        protected AbstractParentObject()
        {
        }

        /// <summary>
        /// Generates an ID for a child object of this parent. This ID is unique only for others childs of this parent.
        /// This method ensures uniqueness of child ids within a parent and between parents.
        /// </summary>
        /// <param name="value">
        /// variable that uniquely (within parent) identifies 
        /// a single child of this object.
        /// 
        /// This could be for example a number.
        /// </param>
        /// <returns>String</returns>
        public virtual string GetChildId(object value)
        {
            // Hash on hash is very unsecure, but it is not of our interest here. MD5 can easily
            // be converted to a number (through BigInteger theoreticially) and then converted 
            // to string, so I used Hash on Hash instead of to figure out a way to reliably 
            // create a hash of an item where you have no idea what it is
            string strHashedId = MD5Hash.ComputeHash(pkId);
            // The same parent and value always give the same id. The value is joined by string
            // concatenation, so it must have a stable ToString, and null acts as an empty string.
            strHashedId = MD5Hash.ComputeHash(strHashedId + value);
            return strHashedId;
        }

        #region Properties
        /// <summary>
        /// Gets/Sets the fully qualified id that uniquely identifies this
        /// structure within the whole application.
        /// </summary>
        public virtual string pkId { get; set; }
        #endregion

        /// <summary>
        /// Equality is by pkId alone, so two objects whose pkId is null compare equal, even of
        /// different subclasses.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is AbstractParentObject) && ((AbstractParentObject)obj).pkId == pkId;
        }

        /// <summary>
        /// Hash code is by pkId alone, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return pkId == null ? 0 : pkId.GetHashCode();
        }
    }
}
