/*
 * Holds a named block of bytes for a message, and ToString returns the name. pkId and all
 * properties can be set only inside the class or its subclasses.
 */
namespace MELLAZO.LorvaTo.Domain.Administration {
  public class MessageAttachment {
    protected MessageAttachment() {
    }

    public MessageAttachment(string strName, byte[] arrBytes) {
      this.Name = strName;
      this.Data = arrBytes;
    }

    public virtual int pkId { get; protected set; }
    public virtual string Name { get; protected set; }
    public virtual byte[] Data { get; protected set; }

    public override string ToString() {
      return this.Name;
    }
  }
}
