namespace Shared.Classes
{
    public static class DecimalExtensions
    {
        /// <summary>
        /// The same value without trailing zeros of its scale (1000.00 gives 1000).
        /// </summary>
        public static decimal Normalize(this decimal value)
        {
            return value / 1.000000000000000000000000000000000m;
        }
    }
}
