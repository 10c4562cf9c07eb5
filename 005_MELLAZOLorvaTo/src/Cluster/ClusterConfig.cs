/*
 * Describes the cluster layout read from and written to XML under one fixed namespace: the master
 * host, three service ports and a list of worker entries. XmlSerializer builds the object through
 * the parameterless constructor and then sets only the elements present in the XML, so any port
 * missing from the file keeps its constructor default.
 */
using System.Xml.Serialization;

namespace MELLAZO.LorvaTo.Cluster
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.renrodor.de/CLUSTERCONFIG")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.renrodor.de/CLUSTERCONFIG", IsNullable = false)]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ClusterConfig
    {
        /// <summary>
        /// Holds the Workers array. Because of XmlElement("Worker"), each worker is written as a
        /// repeated Worker element directly under the root, with no wrapping list element.
        /// </summary>
        private ClusterConfigWorker[] workersField;

        /// <summary>
        /// Sets the fallback ports. Values read from XML overwrite them after construction.
        /// </summary>
        public ClusterConfig()
        {
            this.PortServiceMaster_Platform = 4711;
            this.PortServiceMaster_Worker = 4724;
            this.PortServiceWorker = 4722;
        }

        public string MasterHost { get; set; }

        /// <remarks/>
        public int PortServiceMaster_Platform { get; set; }
        /// <remarks/>
        public int PortServiceMaster_Worker { get; set; }

        /// <remarks/>
        public int PortServiceWorker { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Worker")]
        public ClusterConfigWorker[] Workers {
            get {
                return this.workersField;
            }
            set {
                this.workersField = value;
            }
        }
    }
}
