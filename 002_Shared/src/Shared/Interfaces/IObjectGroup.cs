using System.Collections.Generic;

namespace Shared.Interfaces
{
    /// <summary>
    /// One group of surfaces with its attributes and optional semantic link.
    /// </summary>
    public interface IObjectGroup
    {
        /// <summary>
        /// if GroupType supports this, group gets a unique ID
        /// </summary>
        string GetID();

        string GetGroupType();
        
        /// <summary>
        /// The bounds array holds min and max for X, Y and Z, as the parameter name says.
        /// </summary>
        void GetAttributes(out decimal[] min_max__X_Y_Z, out IVertex refPoint, out object link, out object[] semanticAttributes);
        List<ISurface> Surfaces { get; }
    }


}
