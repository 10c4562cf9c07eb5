using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using MELLAZO.LorvaTo.Domain.Administration;
using NHibernate;

namespace MELLAZO.LorvaTo.Messaging {
  /// <summary>
  /// Mails a message through the active mail server of the platform database.
  /// </summary>
  public static class MailingSystem {
    /// <summary>
    /// One mail per recipient with an address; the server's tagline prefix goes before the
    /// tagline. Without an active mail server nothing is sent.
    /// </summary>
    public static void SendMessage(ISession session, Message msg, IList<Operator> recipients) {
      MailServer server = Database.GetActiveMailServer(session);
      if (server == null)
        return;

      using (SmtpClient client = new SmtpClient(server.SmtpAddress, server.Port)) {
        if (!string.IsNullOrEmpty(server.Username))
          client.Credentials = new NetworkCredential(server.Username, server.Password);

        foreach (Operator op in recipients) {
          if (string.IsNullOrEmpty(op.Email))
            continue;
          using (MailMessage mail = new MailMessage(server.Sender, op.Email, server.TaglinePrefix + msg.Tagline, msg.Text)) {
            foreach (MessageAttachment attachment in msg.Attachments)
              mail.Attachments.Add(new Attachment(new MemoryStream(attachment.Data), attachment.Name));
            client.Send(mail);
          }
        }
      }
    }
  }
}
