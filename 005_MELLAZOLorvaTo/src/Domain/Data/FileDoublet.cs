namespace MELLAZO.LorvaTo.Domain.Data
{
    /// <summary>
    /// Represents a filename and a hash of the file -> a unque doublet
    /// </summary>
    public class FileDoublet
    {
        #region Constructors
        public FileDoublet(string doubletFilename, string originalHash)
        {
            this.DoubletFilename = doubletFilename;
            this.OriginalHash = originalHash;
        }

        protected FileDoublet() { } // no-arg constructor for NHibernate entity
        #endregion

        #region Overrides of object
        /// <summary>
        /// Two doublets are equal when both the file name and the hash match; a null or a different
        /// type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is FileDoublet))
                return false;
            
            FileDoublet other = (FileDoublet)obj;

            // doubletfile and hash compare
            return other.DoubletFilename == this.DoubletFilename && other.OriginalHash == this.OriginalHash;
        }

        /// <summary>
        /// Throws if either property is null, for example on an instance made by the parameterless
        /// constructor and not yet loaded.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + DoubletFilename.GetHashCode();
            hash = hash * 23 + OriginalHash.GetHashCode();
            return hash;
        }
        #endregion

        #region Properties
        public virtual string DoubletFilename
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the hash as hex-string of the original file
        /// </summary>
        /// <value>The original hash.</value>
        public virtual string OriginalHash
        {
            get;
            protected set;
        }
        #endregion
    }
}
