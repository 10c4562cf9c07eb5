using System;
using System.Collections.Generic;

namespace MELLAZO.LorvaTo.Domain.Administration
{
    /// <summary>
    /// A class representing an user message
    /// </summary>
    public class Message
    {
        #region public constructors

        /// <summary>
        /// Creates a new message
        /// </summary>
        public Message()
        {
            // Timestamp uses the local clock at construction, not UTC.
            Timestamp = DateTime.Now;
            // Attachments starts as an empty list. Its setter is protected, so callers add to this
            // list instead of replacing it.
            Attachments = new List<MessageAttachment>();
        }

        /// <summary>
        /// Creates a new message the given owner
        /// </summary>
        public Message(ModelOwner owner)
            : this()
        {
            // The parameterless constructor runs first and sets Timestamp and Attachments. Without
            // an owner, Owner stays null.
            Owner = owner;
        }
        #endregion

        #region public properties
        /// <summary>
        /// Primary key of the message
        /// </summary>
        public virtual long pkId { get; set; }

        /// <summary>
        /// The timestamp of the message
        /// </summary>
        public virtual DateTime Timestamp { get; set; }

        /// <summary>
        /// The short tagline message
        /// </summary>
        public virtual string Tagline { get; set; }

        /// <summary>
        /// The message itself
        /// </summary>
        public virtual string Text { get; set; }

        /// <summary>
        /// The model owner of the message
        /// </summary>
        public virtual ModelOwner Owner { get; set; }

        /// <summary>
        /// Optional attachments list
        /// </summary>
        public virtual IList<MessageAttachment> Attachments { get; protected set; }
        #endregion
    }
}
