namespace MELLAZO.LorvaTo.Cluster
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ClusterConfigWorker
    {
        /// <remarks/>
        public string Host { get; set; }

        /// <remarks/>
        public string Name { get; set; }

        /// <remarks/>
        public string LocalMapRootPath { get; set; }

        /// <remarks/>
        public string RemoteMapRootPath { get; set; }

        /// <remarks/>
        public string LocalDBTableSpacePath { get; set; }

        /// <remarks/>
        public string RemoteDBTableSpacePath { get; set; }
    }
}
