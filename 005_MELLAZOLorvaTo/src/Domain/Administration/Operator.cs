/*
 * Holds one web user account as a mappable entity: identity fields tied to a membership provider
 * (provider name, user key, user name), profile and contact fields, notification flags and login
 * state. The full constructor binds the account to a ModelOwner and stamps its creation time. The
 * two Update overloads later refresh different subsets of fields: one takes edited values from
 * another Operator, the other takes them from a membership provider's MembershipUser. Every
 * property is virtual, so subclasses can override it.
 */
using System;
using System.Web.Security;
#region using statements
#region using statements

using log4net;

#endregion


#endregion using statements

namespace MELLAZO.LorvaTo.Domain.Administration
{
    /// <summary>
    /// Operator, represents a Web user account, wich has been
    /// created either via the web application or via the ArcGisAddin.
    /// </summary>
    public class Operator
    {
        /// <summary>
        /// Leaves every property at its default, so CreationDate stays DateTime.MinValue until
        /// something sets it.
        /// </summary>
        public Operator() { }

        public Operator(ModelOwner owner, string strProvider, string strName, string strUserKey)
        {
            Owner = owner;
            ProviderName = strProvider;
            UserName = strName;
            ProviderUserKey = strUserKey;
            // Local server time from DateTime.Now, not UTC.
            CreationDate = DateTime.Now;
        }
        #region properties

        /// <summary>
        /// The getter derives the name from Owner and gives an empty string when there is no owner;
        /// the setter discards any assigned value.
        /// </summary>
        public virtual string OwnerName
        {
            get
            {
                if (Owner == null)
                    return "";

                return Owner.Name;
            }
            set { }
        }

        public virtual ModelOwner Owner { get; set; }

        public virtual string Salutation { get; set; }

        public virtual string Firstname { get; set; }

        public virtual string Lastname { get; set; }

        public virtual string Phone { get; set; }

        public virtual string Address { get; set; }

        public virtual Role Role { get; set; }

        public virtual bool NotifyOnNews { get; set; }

        public virtual bool NotifyOnImport { get; set; }

        public virtual bool NotifyOnExport { get; set; }

        public virtual bool NotifyOnInfo { get; set; }

        public virtual string Comment { get; set; }

        public virtual DateTime CreationDate { get; set; }

        public virtual string Email { get; set; }

        public virtual bool IsOnline { get; set; }

        public virtual bool IsLocked { get; set; }

        public virtual DateTime LastLoginDate { get; set; }

        public virtual string ProviderName { get; set; }

        public virtual string ProviderUserKey { get; set; }

        public virtual string UserName { get; set; }

        public virtual int FailedPasswordAttemptCount { get; set; }

        public virtual string Password { get; set; }

        #endregion properties

        public override string ToString()
        {
            // Returns null while UserName is unset.
            return UserName;
        }

        /// <summary>
        /// Updates the given operator with the new fields given by the parsed operator
        /// </summary>
        /// <param name="op">Operator to take fields from</param>
        public virtual void Update(Operator op)
        {
            // Copies profile, role, password and notification fields. Identity fields (UserName,
            // provider name and key), Owner, CreationDate and login state such as IsLocked keep
            // their current values. A null op throws NullReferenceException here.
            Address = op.Address;
            Comment = op.Comment;
            Email = op.Email;
            Firstname = op.Firstname;
            Lastname = op.Lastname;
            Phone = op.Phone;
            Role = op.Role;
            Password = op.Password;
            Salutation = op.Salutation;
            NotifyOnImport = op.NotifyOnImport;
            NotifyOnNews = op.NotifyOnNews;
            NotifyOnExport = op.NotifyOnExport;
            NotifyOnInfo = op.NotifyOnInfo;
        }

        /// <summary>
        /// Updates this operator with the properties of a MembershipUser.
        /// </summary>
        /// <param name="user"></param>
        public virtual void Update(MembershipUser user)
        {
            // Only comment, e-mail, online state and last login date come from the membership
            // record; IsLocked and FailedPasswordAttemptCount are left untouched.
            Comment = user.Comment;
            Email = user.Email;
            IsOnline = user.IsOnline;
            LastLoginDate = user.LastLoginDate;
        }


        #region association

        #endregion association
    }
}
