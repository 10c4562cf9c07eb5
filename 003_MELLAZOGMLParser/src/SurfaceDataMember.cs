/*
 * Holds the surface data of one surfaceDataMember: a material, a parameterized texture, a
 * georeferenced texture, or a mix of these. The fields are internal so parser code in this
 * assembly can set or clear them directly. The Has methods simply test them for null.
 */
namespace MELLAZO.GMLParser
{
    public partial class SurfaceDataMember
    {
        /// <summary>
        /// What a material or texture applies to: a material itself or one texture target.
        /// </summary>
        public interface ITargetable
        {
        }

        /// <summary>
        /// A null field means that kind of data is absent. AddToSurfaceDataMembers clears the
        /// material and texture by setting them to null.
        /// </summary>
        internal X3DMaterial m_Material;
        internal ParameterizedTexture m_Texture;
        internal GeoreferencedTexture m_GeoReferencedTexture;

        public SurfaceDataMember()
        {
        }

        public X3DMaterial Material
        {
            get { return m_Material; }
        }

        public ParameterizedTexture Texture
        {
            get { return m_Texture; }
        }

        public GeoreferencedTexture GeoReferencedTexture
        {
            get { return m_GeoReferencedTexture; }
        }

        public bool HasMaterial()
        {
            return m_Material != null;
        }

        public bool HasTexture()
        {
            return m_Texture != null;
        }

        public bool HasGeoReferencedTexture()
        {
            return m_GeoReferencedTexture != null;
        }
    }
}
