/*
 * Holds the settings of one mail server; Update copies every setting from another instance onto
 * this one while the existing pkId is left as it was.
 */
namespace MELLAZO.LorvaTo.Domain.Administration
{
    public class MailServer
    {
        #region Properties
        public virtual long pkId { get; set; }
        public virtual string SmtpAddress { get; set; }
        public virtual int Port { get; set; }
        public virtual string Username { get; set; }
        public virtual string Password { get; set; }
        public virtual string Sender { get; set; }
        public virtual string TaglinePrefix { get; set; }
        public virtual bool Active { get; set; }
        #endregion

        /// <summary>
        /// Overwrites all settings, including Password, with those of server but keeps pkId; a null
        /// server throws NullReferenceException on the first read.
        /// </summary>
        public virtual void Update(MailServer server)
        {
            SmtpAddress = server.SmtpAddress;
            Port = server.Port;
            Username = server.Username;
            Password = server.Password;
            Sender = server.Sender;
            TaglinePrefix = server.TaglinePrefix;
            Active = server.Active;
        }

    }
}
