/*
 * Binds a texture to a texture set under a world transform string, with an id that the set derives
 * from the texture's file hash followed by that string; the copy constructor rebinds an existing
 * entry to another set.
 */
using GeoAPI.Geometries;

namespace MELLAZO.LorvaTo.Domain.Data
{
    public class TerrainTexture
    {
        protected TerrainTexture()
        {
        }

        public TerrainTexture(TerrainTextureSetCommon set, Texture texture, string worldTransform)
        {
            // The same texture and transform within one set always yield the same key, so
            // duplicates collide by id.
            this.pkId = set.GetChildId(texture.FileHash + worldTransform);
            this.Set = set;
            this.Texture = texture;
            this.WorldTransform = worldTransform;
        }

        public TerrainTexture(TerrainTextureSetCommon set, TerrainTexture cpy)
        {
            // The id is recomputed against the new set, and the copied BoundingBox reference is
            // shared, not rebuilt.
            this.pkId = set.GetChildId(cpy.Texture.FileHash + cpy.WorldTransform);
            this.Set = set;
            this.Texture = cpy.Texture;
            this.WorldTransform = cpy.WorldTransform;
            this.BoundingBox = cpy.BoundingBox;
        }

        public virtual string pkId { get; protected set; }

        public virtual TerrainTextureSetCommon Set { get; protected set; }

        public virtual Texture Texture { get; protected set; }

        public virtual string WorldTransform { get; protected set; }

        public virtual IGeometry BoundingBox { get; set; }

    }

}
