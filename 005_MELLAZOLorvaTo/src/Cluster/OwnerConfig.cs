/*
 * Settings object for one owner that the XML attributes map to a root element in its own
 * namespace, so XmlSerializer can read or write it. It holds the owner name, host, database and
 * database host.
 */
using System;


namespace MELLAZO.LorvaTo.Cluster {
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.vendor.example/OWNERCONFIG")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vendor.example/OWNERCONFIG", IsNullable=false)]
  [Serializable]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class OwnerConfig {

    public string OwnerName { get; set; }

    public string Host { get; set; }

    public string Database { get; set; }

    public string DatabaseHost { get; set; }
  }
}
