using Shared.Formats.Common;
using Shared.Geo.Interfaces;

namespace Shared
{
    // Ist vorallem für den Generator gebraucht worden den es nicht beinflusst
    // Für GW die zuweisung der Kacheln zu den Parent Blöcken, da der Parent Block Oft noch gar nicht geladen wurde und 
    // diese Tatsache den Add Node Process blockiert.
    public interface IBlockManager
    {
        /// <summary>
        /// Gives a block or its box by index, even for blocks whose parent is not yet loaded.
        /// </summary>
        Shared.Interfaces.IBlock GetBlock(BlockIdx blockIdx);
        IModelBox GetBlockBox(BlockIdx blockIdx);
    }
}
