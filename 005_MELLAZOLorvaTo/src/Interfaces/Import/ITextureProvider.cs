/*
 * Declares a texture source with a collection phase: begin, flush, and remove by hash. Lookups
 * turn files into surface or terrain Texture objects for a model owner and report problems to a
 * receiver. Texture objects can also be mapped back to paths.
 */
namespace MELLAZO.LorvaTo.Interfaces.Import
{
    using MelnoNo.Shared.Common_Classes;
    using MELLAZO.LorvaTo.Domain.Data;
    using MELLAZO.LorvaTo.Import;

    public interface ITextureProvider
    {
        void BeginCollectTextures();

        void FlushCollectedTextures();

        void RemoveCollectedTexture(string hash);

        Texture GetSurfaceTexture(IProblemReceiver problemreceiver, Domain.Administration.ModelOwner owner, string file);

        /// <summary>
        /// strCopied is returned through an out parameter alongside the terrain Texture.
        /// </summary>
        Texture GetTerrainTexture(IProblemReceiver problemreceiver, Domain.Administration.ModelOwner owner, string file, Pair<WorldFile, Pair<Pair<decimal>>> WorldFile_convertResolution, out string strCopied);

        string GetSurfaceTexturePath(Texture texture);

        string GetTerrainTexturePath(Texture texture);
    }
}
