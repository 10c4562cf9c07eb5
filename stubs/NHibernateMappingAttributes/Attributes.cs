// Stand-in for NHibernate.Mapping.Attributes (not served): the [Class] and [Property] mapping attributes the callers set.
using System;

namespace NHibernate.Mapping.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = true)]
    public class ClassAttribute : Attribute
    {
        public bool Lazy { get; set; }
        public string Schema { get; set; }
        public string Table { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute
    {
        public string Column { get; set; }
    }
}
