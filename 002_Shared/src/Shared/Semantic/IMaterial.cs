/*
 * Internal material appearance: ambient intensity, shininess and alpha as doubles, a smoothing
 * flag, and diffuse, emissive and specular as System.Drawing colors.
 */
using System.Drawing;

namespace Shared.Semantic
{
    internal interface IMaterial : IAppearanceMember, IGml, IProperty
    {
        double AmbientIntensity { get; }
        double Shininess { get; }
        Color Diffuse { get; }
        double Alpha { get; }
        Color Emissive { get; }
        Color Specular { get; }
        bool isSmooth { get; }
    }
}
