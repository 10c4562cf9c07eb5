/*
 * Public simple appearance for a material: shininess, alpha, ambient intensity as doubles, plus
 * specular, diffuse, emissive XNA colours.
 */
using Microsoft.Xna.Framework.Graphics;

namespace MelnoNo.Shared.Semantic
{
    public interface ISimpleMaterial : ISimpleAppearance, IGml, IProperty
    {
        double Shininess { get; }
        double Alpha { get; }
        double AmbientIntensity { get; }
        
        Color Specular { get; }
        Color Diffuse { get; }
        Color Emissive { get; }
    }
}
