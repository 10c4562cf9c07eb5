/*
 * Exposes a block's index, box and camera distance, the indices of the blocks it overlaps, its
 * model URLs, and a per-URL flag saying whether that URL can be loaded immediately.
 */
using System.Collections.Generic;
using Shared.Formats.Common;
using Shared.Geo.Interfaces;
using Shared.CCF3;

namespace Shared.Interfaces
{
    public interface IBlock 
    {
        List<BlockIdx> Overlaps { get; set; }
        void SetIsImmediatlyLoadable(ModelUrl url, bool IsImmediatlyLoadable);
        bool IsImmediatlyLoadable(ModelUrl url);
        List<ModelUrl> Urls { get; set; }
        BlockIdx BlockIdx { get; }
        float CameraDistance { get; set; }
        IModelBox Box { get; }
    }
}
