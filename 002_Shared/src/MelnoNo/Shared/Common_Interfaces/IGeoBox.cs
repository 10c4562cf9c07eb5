namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Eine Geometrische Box (Rechteck), die real koordinaten verwendet (obere rechte und untere linke Ecke).
    /// </summary>
    public interface IGeoBox
    {
        /// <summary>
        /// Die untere linke Ecke des Rechtecks
        /// </summary>
        IVertex LowerLeft { get; set; }

        /// <summary>
        /// Die obere rechte Ecke des Rechtecks
        /// </summary>
        IVertex UpperRight { get; set; }
    }
}
