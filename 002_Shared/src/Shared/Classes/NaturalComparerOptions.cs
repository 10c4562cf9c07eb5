using System;

namespace Shared.Classes
{
    /// <summary>
    /// Beschreibt, wie eine Liste von Dateinamen sortierst werden sollen.
    /// </summary>
    [Flags]
    public enum NaturalComparerOptions 
    { 
        /// <summary>
        /// No bit set; Default is an alias of this value.
        /// </summary>
        None = 0,
        /// <summary>
        /// beschreibt, ob nach römischen Zahlen sortiert werden soll
        /// </summary>
        RomanNumbers = 1, 

        /// <summary>
        /// Normale Sortierung, kein spezielles
        /// </summary>
        Default = None
    }
}
