/*
 * Binary format versions; Latest is an alias of v0_9, so both equal 1, while Unknown is 0.
 */
namespace Shared.Semantic.Data
{
    enum SemanticBinaryVersion
    { 
        Unknown = 0,
        v0_9 = 1,
        Latest = v0_9
    }
}
