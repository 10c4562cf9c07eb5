using System;

namespace Shared.Semantic
{
    /// <summary>
    /// Members are listed out of numeric order; values are explicit and must stay stable because
    /// they are stored.
    /// </summary>
    public enum SemanticValueType
    {
        // a regular string for a generic attribute
        Text = 0,
        // an uri for generic attributes as well
        Uri = 3,
        // save named links as a string with newlines in it
        NamedLinkList = 7,
        // an int
        Int = 2, 
        // a specia type - a year
        Year = 6,
        // regular double
        Double = 1,
        // a date attribute (stored with a number)
        Date = 4,
        Codelist = 5,
    }
}
