using System.Linq;
using log4net;
using MELLAZO.LorvaTo.Domain.Data;
using NHibernate;

namespace MELLAZO.LorvaTo.Domain.Transient
{
    /// <summary>
    /// Transient object for deleting buildings from a set 
    /// </summary>
    public class BuildingDeleteOperation
    {
        /// <summary>
        /// The Strategy enumeration for deleting building  
        /// </summary>
        public enum DeleteStrategy
        {
            /// <summary>
            /// The values are set explicitly, so reordering the members does not change their
            /// numbers.
            /// </summary>
            FromAllLods = 0,
            FromSelectedLods = 1
        }

        /// <summary>
        /// The building set objects should be dellted from
        /// </summary>
        public BuildingSet Set { get; set; }

        public void Process(ISession session)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public BuildingDeleteOperation()
        {
        }        

    }
   
}
