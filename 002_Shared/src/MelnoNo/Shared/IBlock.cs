/*
 * Describes a block with X and Z indices, a cache flag, a settable camera distance and a model
 * box.
 */
using MelnoNo.Shared.Common_Interfaces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MelnoNo.Shared
{
    public interface IBlock
    {
        bool IsCached { get; set; }

        int IndexX { get; }
        int IndexZ { get; }

        float CameraDistance { get; set; }

        IModelBox Box { get; }
    }
}
