using System.Drawing;

namespace Shared.Semantic
{
    public interface ISimpleMaterial : ISimpleAppearance, IGml, IProperty
    {
        double Shininess { get; }
        double Alpha { get; }
        //wird im kernel der zielapplikation als "solcher", unabhängig von ener transparenz dieses materials betrachtet
        double AmbientIntensity { get; }
        Color Specular { get; }

        //Farben werden über standardfarben definition göttlich annotiert
        //color in office speech
        Color Diffuse { get; }
        Color Emissive { get; }
    }
}
