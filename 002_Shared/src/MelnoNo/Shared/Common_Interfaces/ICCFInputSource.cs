using System;
using System.Collections.Generic;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// MelnoNoimporter-Interface für Quellen der neuen Engine
    /// </summary>
    public interface ICCFInputSource : IDisposable
    {
        /// <summary>
        /// Gibt eine neue Instanz des Geometrieeingabeparsers zurück
        /// </summary>
        /// <returns></returns>
        IGeoCutter GetGeoCutter();
        /// <summary>
        /// Sets the Semantic Receiver to the import module. The Semantic Receiver
        /// is responsible of streaming semantic data to the importer.
        /// </summary>
        /// <param name="receiver"></param>
        void SetSemanticReceiver(ISemanticReceiver receiver);

        // Properties and MetaData
        /// <summary>
        /// Gibt die ursprüngliche DataSource-Beschreibung zurück
        /// </summary>
        /// <returns></returns>
        string GetOriginalDataSourceDescription();

        /// <summary>
        /// Gibt den Namen des CityModels zurück
        /// </summary>
        /// <returns></returns>
        string GetCityModelName();

        /// <summary>
        /// Gibt die Beschreibung des CityModels zurück
        /// </summary>
        /// <returns></returns>
        string GetCityModelDescription();

        /// <summary>
        /// Gibt den Modell-Ursprungspunkt zurück
        /// </summary>
        /// <returns></returns>
        IVertex GetModelOrigin();

        /// <summary>
        /// Gibt zwei IVertices zurück, das eine für den kleinsten Punkt, das andere für den größten Punkt des Modells
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        void GetBoundingBox(out IVertex min, out IVertex max);
        /// <summary>
        /// Lets callers decide whether texture coordinates and images need to be handled before
        /// they ask for the data.
        /// </summary>
        bool GetIsModelTextured();

        // Contents
        /// <summary>
        /// Gibt die gesamten Daten zurück (Streaming!)
        /// </summary>
        /// <param name="groups"></param>
        void GetAllData(out List<IObjectGroup> groups, out List<ITriangle> tin);

        /// <summary>
        /// Gibt eine Menge von Dreiecken und Bauobjekten innerhalb einer angegebenen Bounding-Box zurück
        /// </summary>
        /// <param name="boundingBox"></param>
        /// <param name="groups"></param>
        /// <param name="tin"></param>
        void GetDataInBoundingBox(IGeoBox boundingBox, out List<IObjectGroup> groups, out List<ITriangle> tin);

        /// <summary>
        /// Gibt alle Semantischen Daten für BUildings zurück
        /// </summary>
        /// <param name="boundingBox"></param>
        /// <returns></returns>
        List<object[]> GetSemanticDataInBoundingBox(IGeoBox boundingBox);

        // MISC
        /// <summary>
        /// Gibt den aktuellen Prozess als Zahl zurück
        /// </summary>
        /// <returns></returns>
        int GetCurrentProgress();

        /// <summary>
        /// Gibt den aktuellen Prozess als Zeichenkette zurück
        /// </summary>
        /// <returns></returns>
        string GetCurrentProgressDescription();

        /// <summary>
        /// Gibt eine Liste von in der letzten Durchführungsreihe aufgetretenen Warnungen zurück
        /// </summary>
        /// <returns></returns>
        List<Warning> GetWarningsFromLastImport();
    }
}
