using System.Collections.Generic;

namespace MELLAZO.GMLParser
{
    /// <summary>
    /// Statistiken die gesammelt werden:
    /// - Warnungen (Dictionary mit einem Text-Index und dem Wert)
    /// - wie viel MB eingelesen wurden
    /// - wie viele XML-Elemente insgesamt gelesen wurden
    /// </summary>
    public class GMLStatistics
    {
        /// <summary>
        /// insgesamt gelesene XML-Elemente
        /// </summary>
        public int XMLElements;

        /// <summary>
        /// Warnungen mit ihrer Anzahl
        /// </summary>
        public Dictionary<string, int> Warnings;

        /// <summary>
        /// insg. gelesene Byte aus XML-Datei
        /// </summary>
        public long XMLFileSize;

        /// <summary>
        /// Anzahl top-level CityObjekte
        /// </summary>
        public int TopLevelElements;

        /// <summary>
        /// Index key und Wert value hinzufügen
        /// </summary>
        /// <param name="key"> index </param>
        /// <param name="value"> value </param>
        public void AddWarning(string key, int value)
        {
            // Warnings is created on first use, so a GMLStatistics built outside Parse can take
            // warnings without setting the dictionary first.
            if (Warnings == null)
            {
                Warnings = new Dictionary<string, int>();
            }
            // The key is the warning text itself; a repeated text adds its count to the existing
            // entry instead of adding a second line, e.g. 2 then 3 gives 5.
            if (Warnings.ContainsKey(key))
            {
                Warnings[key] = Warnings[key] + value;
            }
            else
            {
                Warnings.Add(key, value);
            }
        }
    }
}
