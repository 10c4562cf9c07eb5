/*
 * Describes one configured service as a title, a value and an optional user and password, with
 * equality based on title and value only.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Shared.XML;

[Serializable]
[ComVisible(false)]
public class ServiceListItem
{
  private string title;
  private string value;
  private string user;
  private string password;

  public string Title
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.title;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.title = value;
  }

  public string Value
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.value;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.value = value;
  }

  /// <summary>
  /// Derived from User and Password and left out of XML serialization; it is true only when both
  /// are non-null and non-empty.
  /// </summary>
  [XmlIgnore]
  public bool HasCredentials
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get
    {
      return !string.IsNullOrEmpty(this.User) && !string.IsNullOrEmpty(this.Password);
    }
  }

  public string User
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.user;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.user = value;
  }

  public string Password
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.password;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.password = value;
  }

  /// <summary>
  /// XmlSerializer needs a public parameterless constructor; this one leaves every field null.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public ServiceListItem()
  {
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public ServiceListItem(string strTitle, string strValue, string strUser, string strPassword)
  {
    this.Title = strTitle;
    this.Value = strValue;
    this.User = strUser;
    this.Password = strPassword;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public override string ToString() => this.Title;

  [MethodImpl(MethodImplOptions.NoInlining)]
  public ServiceListItem Clone() => (ServiceListItem) this.MemberwiseClone();

  [MethodImpl(MethodImplOptions.NoInlining)]
  public override bool Equals(object obj) => this.Equals(obj as ServiceListItem);

  [MethodImpl(MethodImplOptions.NoInlining)]
  public bool Equals(ServiceListItem other)
  {
    // User and Password are ignored, so the same service with different credentials counts as
    // equal.
    return (object) other != null && ((object) this == (object) other || object.Equals(other.Title, this.Title) && object.Equals(other.Value, this.Value));
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public override int GetHashCode()
  {
    // A null title or value hashes as 0, which matches object.Equals treating two nulls as equal.
    return (this.Title != null ? this.Title.GetHashCode() : 0) * 397 ^ (this.Value != null ? this.Value.GetHashCode() : 0);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static bool operator ==(ServiceListItem left, ServiceListItem right) => object.Equals(left, right);

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static bool operator !=(ServiceListItem left, ServiceListItem right) => !object.Equals(left, right);
}
