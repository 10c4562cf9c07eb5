/*
 * Base for objects keyed by a long pkId, which alone decides equality and hash code, so objects of
 * different subclasses with the same pkId count as equal.
 */
using System;

namespace MELLAZO.LorvaTo.Domain
{
    [Serializable]
    public abstract class AbstractParentObjectLong
    {
        public virtual string GetChildId(object value)
        {
            // Two rounds: the key's text is hashed, then that hash joined with the text of value
            // is hashed again.
            string hash = Tools.MD5Hash.ComputeHash(pkId.ToString());
            hash = Tools.MD5Hash.ComputeHash(hash + value);
            return hash;
        }

        public virtual long pkId { get; set; }

        public override bool Equals(object obj)
        {
            return (obj is AbstractParentObjectLong) && ((AbstractParentObjectLong)obj).pkId == pkId;
        }

        public override int GetHashCode()
        {
            return pkId.GetHashCode();
        }
    }
}
