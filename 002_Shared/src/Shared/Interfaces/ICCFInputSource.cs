using System;
using System.Collections.Generic;
using Shared.Classes;
using Shared.Interfaces;
using Warning = MelnoNo.Shared.Warning;

namespace Shared.Interfaces
{
    /// <summary>
    /// Disposable because a source may hold files or connections during import.
    /// </summary>
    public interface ICCFInputSource:IDisposable
    {
        
        /// <summary>
        /// Retrieves a GeoCutter object that was created with defaults by this ICCFInputSource. The cutter has to be added to the triangle-and-segment cutting chain.
        /// </summary>
        IGeoCutter GetGeoCutter();

        /// <param name="receiver">semantic readers will drop the semantic information for each group in this receiver</param>
        void SetSemanticReceiver(ISemanticReceiver receiver);

        string GetOriginalDataSourceDescription();

        string GetCityModelName();
        string GetCityModelDescription();
        IVertex GetModelOrigin();
        /// <summary>
        /// Both corners are returned through out parameters, min first.
        /// </summary>
        void GetBoundingBox(out IVertex min, out IVertex max);
        bool GetIsModelTextured();
        /// <summary>
        /// Returns everything at once; GetDataInBoundingBox restricts the same output to a box.
        /// </summary>
        void GetAllData(out List<IObjectGroup> groups, out List<ITriangle> tin);
        void GetDataInBoundingBox(IGeoBox boundingBox, out List<IObjectGroup> groups, out List<ITriangle> tin);
        List<object[]> GetSemanticDataInBoundingBox(IGeoBox boundingBox);
        
        /// <summary>
        /// progress during GetDataInBoundingBox	must range between 0 and 100
        /// </summary>
        /// DESIGN: die grobe progressbar wird erst in der GUI 1x hochgezählt, pro writeThread-batch
        int GetCurrentProgress();
        
        /// <summary>
        /// Text that goes with the value from GetCurrentProgress.
        /// </summary>
        string GetCurrentProgressDescription();

        /// <summary>
        /// Covers only the most recent import.
        /// </summary>
        List<Warning> GetWarningsFromLastImport();
    }
}
