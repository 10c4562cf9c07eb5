using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Interface for vertices as accessed from the IModelLoader-Implementations. This version is decimal based (like the City Development Model XSDs).
    /// Use this with decimal Pi, as this is the most precise way to calculate a geometry!
    /// </summary>
    public interface IVertex : IEquatable<IVertex>
    {
        /// <summary>
        /// Returns the X-value of this IVertex instance.
        /// </summary>
        decimal X { get; set; }
        /// <summary>
        /// Returns the Y-value of this IVertex instance.
        /// </summary>
        decimal Y { get; set; }
        /// <summary>
        /// Returns the Z-value of this IVertex instance.
        /// </summary>
        decimal Z { get; set; }
        /// <summary>
        /// Redeclared next to IEquatable; implementations must keep Equals and GetHashCode
        /// consistent so that vertices work as dictionary keys.
        /// </summary>
        bool Equals(object obj);
        int GetHashCode();
    }
}
