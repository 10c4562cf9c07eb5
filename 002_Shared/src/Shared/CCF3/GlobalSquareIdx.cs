/*
 * Grid index built from two ints or parsed from a string by GlobalIdxBase.
 */
namespace Shared.CCF3
{
    public class GlobalSquareIdx : GlobalIdxBase<GlobalSquareIdx>
    {
        public GlobalSquareIdx(int x, int y) : base(x, y) { }
        public GlobalSquareIdx(string parse) : base(parse) { }
    }
} // Shared.CCF3
