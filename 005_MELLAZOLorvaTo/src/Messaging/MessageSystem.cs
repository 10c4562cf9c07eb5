/*
 * Builds Message records, either global or for one ModelOwner, and stores them through an
 * NHibernate session. It then mails each message to recipients chosen by owner and message type.
 * The overloads funnel down: a single attachment is wrapped in a list, and the list is copied into
 * the message. DoPostMessage then stamps, saves, flushes and mails.
 */
using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo; using MELLAZO.LorvaTo.Domain;
using NHibernate;
using MELLAZO.LorvaTo.Domain.Administration;
using log4net;

namespace MELLAZO.LorvaTo.Messaging {
  public static class MessageSystem {
    static readonly private ILog log = LogManager.GetLogger(typeof(MessageSystem));

    public enum MessageType { News, ImportReport, ExportReport, Info, ExtractionReport };

    #region statische Methoden
    /// <summary>
    /// Postet eine Message, die jeder User bekommt.
    /// </summary>
    public static void PostGlobalMessage(ISession session, string strTagline, string strText, MessageType type) {
      PostGlobalMessage(session, strTagline, strText, type, (MessageAttachment)null);
    }

    public static void PostGlobalMessage(ISession session, string strTagline, string strText, MessageType type, MessageAttachment attachment) {
      // A null attachment yields an empty list, so the message is posted without attachments.
      IList<MessageAttachment> attachments = new List<MessageAttachment>();
      if (attachment != null)
        attachments.Add(attachment);

      PostGlobalMessage(session, strTagline, strText, type, attachments);
    }
    public static void PostGlobalMessage(ISession session, string strTagline, string strText, MessageType type, IList<MessageAttachment> attachments) {
      Message msg = new Message();
      msg.Tagline = strTagline;
      msg.Text = strText;
      // A null list is allowed and simply adds no attachments.
      if (attachments != null)
        Tools.IList<MessageAttachment>.Copy(attachments, msg.Attachments);

      DoPostMessage(session, msg, type);
    }


    /// <summary>
    /// Postet eine Message, die nur der owner-User bekommt.
    /// </summary>
    public static void PostUserMessage(ISession session, ModelOwner owner, string strTagline, string strText, MessageType type) {
      PostUserMessage(session, owner, strTagline, strText, type, (MessageAttachment)null);
    }

    public static void PostUserMessage(ISession session, ModelOwner owner, string strTagline, string strText, MessageType type, MessageAttachment attachment) {
      IList<MessageAttachment> attachments = new List<MessageAttachment>();
      if (attachment != null)
        attachments.Add(attachment);

      PostUserMessage(session, owner, strTagline, strText, type, attachments);
    }

    public static void PostUserMessage(ISession session, ModelOwner owner, string strTagLine, string strText, MessageType type, IList<MessageAttachment> attachments) {
      // Unlike the global path, the message is built with the owner. DoPostMessage uses it to pick
      // the log text and the mail recipients.
      Message msg = new Message(owner);
      msg.Tagline = strTagLine;
      msg.Text = strText;
      if (attachments != null)
        Tools.IList<MessageAttachment>.Copy(attachments, msg.Attachments);

      DoPostMessage(session, msg, type);
    }

    private static void DoPostMessage(ISession session, Message msg, MessageType type) {
      // DateTime.Now gives local time, not UTC.
      msg.Timestamp = DateTime.Now;
      session.Save(msg);
      // Logged after Save so the identifier assigned through the session can appear. A null Owner
      // marks a global message.
      if (msg.Owner == null)
        log.InfoFormat("Posting Global-Message: {0}", msg.pkId);
      else
        log.InfoFormat("Posting User-Message for {0}: {1}", msg.Owner.Name, msg.pkId);

      // Flush writes the pending insert before recipients are looked up and mail is sent.
      session.Flush();

      // A null or empty recipient list skips mailing, but the message stays saved.
      IList<Operator> lstMailRecipients = Database.GetMailRecipients(session, msg.Owner, type);
      if (lstMailRecipients != null && lstMailRecipients.Count > 0)
        MailingSystem.SendMessage(session, msg, lstMailRecipients);
    }
    #endregion
  }
}
