/*
 * Internal appearance member for a material: ambient intensity, shininess, alpha, XNA diffuse,
 * emissive and specular colours, smoothness flag.
 */
using Microsoft.Xna.Framework.Graphics;

namespace MelnoNo.Shared.Semantic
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
