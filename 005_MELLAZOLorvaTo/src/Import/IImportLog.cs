/*
 * Summary of an import's problems: counts of infos and warnings, with warnings split into
 * geometry, texture and other. Each Get method returns an array of descriptions and an array of
 * occurrence lists.
 */
using System.Collections.Generic;

namespace MELLAZO.LorvaTo.Import
{
    public interface IImportLog
    {
        int iInfos { get; }
        int iInfoOccurrence { get; }

        int iWarnings { get; }
        int iTotalWarningOccurrence { get; }
        int iGeometryWarningOccurrence { get; }
        int iTextureWarningOccurrence { get; }
        int iOtherWarningOccurrence { get; }

        void GetImportedObjectsStats(out string[] description, out List<string>[] occurances);
        void GetInfos(out string[] description, out List<string>[] occurances);

        void GetGeometryWarnings(out string[] description, out List<string>[] occurances);
        void GetTextureWarnings(out string[] description, out List<string>[] occurances);
        void GetOtherWarnings(out string[] description, out List<string>[] occurances);
    }
}
