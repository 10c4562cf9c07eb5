/*
 * Declares a writer that inserts object-array rows and reports its column and row counts.
 */
namespace MELLAZO.LorvaTo.Interfaces.Import
{
    public interface IGlobalSemanticWriter
    {
        void InsertPartial(object[] row);

        int ColumnCount { get; }
        int RowCount { get; }
    }
}
