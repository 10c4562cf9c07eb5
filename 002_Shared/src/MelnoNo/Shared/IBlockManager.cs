namespace MelnoNo.Shared
{
    /// <summary>
    /// Interface, das die Grenzen des gesamten Terrains (Min/Max) aufzeichnet, und damit einen Block (IBlock) per X und Y innerhalb dieses Terrains festlegen kann
    /// (GetBlock(x,z)). 
    /// </summary>
    public interface IBlockManager
    {
        /// <summary>
        /// Gibt die Blockgröße zurück
        /// </summary>
        int BlockSize { get; }
        /// <summary>
        /// Gibt die Anzahl der Blöcke in X-Richtung zurück
        /// </summary>
        int BlocksMaxX { get; }
        /// <summary>
        /// Gibt die negative Anzahl der Blöcke in X-Richtung zurück
        /// </summary>
        int BlocksMinX { get; }
        /// <summary>
        /// Gibt die Anzahl der Blöcke in Z-Richtung zurück
        /// </summary>
        int BlocksMaxZ { get; }
        /// <summary>
        /// Gibt die negative Anzahl der Blöcke in Z-Richtung zurück
        /// </summary>
        int BlocksMinZ { get; }
        /// <summary>
        /// Gibt einen Block an einer X- und Y-Koordinate zurück
        /// </summary>
        /// <param name="x">Der gewünschte X-Wert</param>
        /// <param name="z">Der gewünschte Z-Wert</param>
        /// <returns>Der Block an den angegebenen Koordinaten (möglicherweise null, wenn die angegebenen Koordinaten außerhalb des Bereichs der Blöcke sind)</returns>
        IBlock GetBlock(int x, int z);
    }
}
