/*
 * Stands in for a texture provider that supplies no textures. Collection calls do nothing and
 * lookups return null.
 */
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Import;
using MelnoNo.Shared.Common_Classes;
using MELLAZO.LorvaTo.Domain.Administration;
using System;

namespace MELLAZO.LorvaTo.Interfaces.Import {
  public class NullTextureProvider : ITextureProvider {
    public void BeginCollectTextures() {
    }

    public void FlushCollectedTextures() {
    }

    public void RemoveCollectedTexture(string hash) {
    }

    public Texture GetSurfaceTexture(IProblemReceiver problemreceiver, ModelOwner owner, string file) {
      return null;
    }

    public Texture GetTerrainTexture(IProblemReceiver problemreceiver, ModelOwner owner, string file, Pair<WorldFile, Pair<Pair<decimal>>> convertResolution, out string strCopied) {
      // The out copy path is null alongside the null texture.
      strCopied = null;
      return null;
    }

    public string GetSurfaceTexturePath(Texture texture) {
      if (texture == null)
        return null;
      // Only a null texture is handled, and any other texture throws. This class's own getters
      // return only null, so they never produce such a texture.
      throw new NotImplementedException();
    }

    public string GetTerrainTexturePath(Texture texture) {
      if (texture == null)
        return null;
      throw new NotImplementedException();
    }
  }
}
