/*
 * Converts semantic data between streams, either queued through AddConvertQueue and run between
 * StartConvert and StopConvert, or directly through convertBuilding; results come through
 * onEntryReady or getLatestResult, and input and output passwords can only be set.
 */
using System;
using System.IO;
using SemanticProcessArgs = MelnoNo.Shared.Common_Interfaces.SemanticProcessArgs;

namespace Shared.Interfaces
{
    public interface ISemanticConverter
    {
        decimal MaximalDelta { get; set;}
        string InPasswort { set; }
        string OutPasswort { set; }
        event EventHandler<SemanticProcessArgs> onEntryReady;
        void AddConvertQueue( Stream output, Stream input, SemanticType inType, object tag);
        void StartConvert();
        void StopConvert();


        SemanticProcessArgs convertBuilding(Stream OutputStream, Stream InputStream, SemanticType InType);

        void WaitUntilQueueLower(int u);

        SemanticProcessArgs getLatestResult();
    }
}
