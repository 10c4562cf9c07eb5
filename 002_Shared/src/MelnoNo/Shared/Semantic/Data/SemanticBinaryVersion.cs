/*
 * Internal enum of binary format versions; Latest aliases v0_9, whose value is 1.
 */
namespace MelnoNo.Shared.Semantic.Data
{
    enum SemanticBinaryVersion
    {
        Unknown,
        v0_9,
        Latest = v0_9
    }
}
