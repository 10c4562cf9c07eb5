/*
 * Declares a loadable point source. It reports field and record counts, column name pairs, a
 * geometry type and a current process value, and offers a CanPreview check and preview rows.
 */
namespace MELLAZO.LorvaTo.MiscClasses.CSV_Shape
{
    using MelnoNo.Shared.Common_Classes;
    using System.Collections.Generic;

    public interface IPointSource
    {
        void Load();

        int GetFieldCount();

        int GetRecordCount();

        IEnumerable<Pair<string>> GetAllColumns();

        bool CanPreview();

        List<List<string>> GetPreviewData(int previewCount);

        string GetGeometryType();

        int GetCurrentProcess();
    }
}
