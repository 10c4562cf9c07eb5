/*
 * A surface in stored form: its owning building, keys, vertex and index data as raw bytes, an
 * interior separator string, type, texture, material and texture resolution. Init sets identity
 * and geometry together.
 */
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Domain.Data
{
    public interface IPreparedSurface
    {
        IAbstractBuilding Building { get; }
        string pkId { get; }
        string Id { get; }

        byte[] Vertices { get; set; }
        byte[] Indices { get; set; }

        string InteriorSeperator { get; set; }

        string Type { get; set; }
        Texture Texture { get; set; }
        Material Material { get; set; }

        float TextureRes { get; set; }

        void Init(IAbstractBuilding building, string pkid, string id, string type, byte[] vertices, byte[] indices, string interiorseperator);
    }
}
