using System;

namespace MelnoNo.Shared
{
    /// <summary>
    /// Mögliche Warnungen (sind Strukturen, keine Klassen, um etwaigen Overhead bei beim Erstellen zu vermeiden, besonders beim Parallelismus!)
    /// </summary>
    public struct Warning
    {
        /// <summary>
        /// Mögliche Arten von Warnungen. In erster Linie für das UI, da jede Art von Warnungen mit einer anderen Farbe markiert wird.
        /// </summary>
        public enum WarningType
        {
            /// <summary>
            /// Nicht weiter spezifizierte Warnung
            /// </summary>
            Other,
            /// <summary>
            /// Eine Warnung, die sich direkt auf den Import von MelnoNo-Dateien bezieht (zum Beispiel ungültige XML-Nodes etc.)
            /// </summary>
            MelnoNo,
            /// <summary>
            /// Warnung, die sich auf die Geometrie bezieht (zum Beispiel Null-Polygone etc.)
            /// </summary>
            Geometry,
            /// <summary>
            /// Warnung, die sich auf Texturen bezieht (zum Beispiel fehlende Texturen etc.)
            /// </summary>
            Texture,
            /// <summary>
            /// Warnung, die sich auf Material bezieht
            /// </summary>
            Material,
            /// <summary>
            /// Warnung, die sich auf die Semantik bezieht (die zusätzlichen Informationen, die in MelnoNo-Dateien verfügbar sind)
            /// </summary>
            Semantic,
            /// <summary>
            /// Warnung, die sich auf das Terrain (geographisches Gebiet) bezieht
            /// </summary>
            Terrain,
            /// <summary>
            /// Ein nicht unterstützter Typ wurde übersprungen
            /// </summary>
            UnsupportedTypeIgnored,
            /// <summary>
            /// Ein Fehler beim Verarbeiten
            /// </summary>
            Error,
            /// <summary>
            /// Das Objekt wurde bereits verarbeitet
            /// </summary>
            AlreadyProcessed
        }

        /// <summary>
        /// Die Anzahl von im Code aufgetretenen Warnungen (von der aus der Instantiierung einer Warnung bis zur Instantiierung der nächsten Warnung)
        /// </summary>
        public int OccurenceCount;
        /// <summary>
        /// Eine Zeichenkette, die den Fehler beschreibt.
        /// </summary>
        public string Text;
        /// <summary>
        /// Die Art der Warnung (siehe Stellen im Code, die diese Art smart behandeln, zum Beispiel auftretende Exception werden bei MelnoNo-Typ-Warnungen
        /// auf dem aktuellen Stream geparsed)
        /// </summary>
        public WarningType Type;
        /// <summary>
        /// Dieses Feld beinhaltet eine zusätzliche Information, die für den Programmfluss verwendet werden kann (derzeit nicht benutzt, dient aber in der Kern-DLL
        /// als zusätzliche Möglichkeit, um MelnoNo-Structs benutzen zu können)
        /// </summary>
        public object Tag;

        /// <summary>
        /// Initialisiert ein neues Struct, das eine Warnung beschreibt.
        /// </summary>
        /// <param name="type">Die Art der Warnung</param>
        /// <param name="occurenceCount">Die Anzahl, wie of die Warnung aufgetreten ist (dieser ganze Block ist nur dafür da, um nicht 1000 Zeilen Fehlermeldungen im
        /// UI zu bekommen!)</param>
        /// <param name="text">Der Text, der die Warnung beschreibt &quot;Source at TextureCoordinates Line 13 was not found!&quot;)</param>
        /// <param name="tag">Ein Objekt, das nicht von Shared interpretiert wird, sondern für Flags, etc verwendet werden kann (wird eigentlich nicht benutzt, brauchte
        /// es jedoch für einen Programmteil)</param>
        public Warning(WarningType type, int occurenceCount, string text, object tag)
        {
            // Every field is assigned because a struct constructor must set all fields before it
            // returns.
            this.Type = type;
            // OccurenceCount lets one Warning stand for many identical occurrences, so the UI
            // shows a single line with a count instead of one line per hit.
            this.OccurenceCount = occurenceCount;
            this.Text = text;
            this.Tag = tag;
        }

        /// <summary>
        /// Shorthand for warnings that carry no extra object; Tag is set to null explicitly because
        /// struct constructors must assign every field.
        /// </summary>
        public Warning(WarningType type, int occurenceCount, string text)
        {
            this.Type = type;
            this.OccurenceCount = occurenceCount;
            this.Text = text;
            this.Tag = null;
        }
    }

}
