using System;
using System.IO;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// The SemanticConverter to convert semantic data from one format to another 
    /// </summary>
    public interface ISemanticConverter
    {
        #region events
        /// <summary>
        /// This Event gets raised as soon as a new result is ready.
        /// </summary>
        event EventHandler<SemanticProcessArgs> onEntryReady;
        #endregion

        #region fields
        /// <summary>
        /// Write-only password for the input stream; it can be set but never read back through this
        /// interface.
        /// </summary>
        string InPasswort { set; }
        /// <summary>
        /// Write-only password for the output stream.
        /// </summary>
        string OutPasswort { set; }

        /// <summary>
        /// Default 0.1m
        /// </summary>
        decimal MaximalDelta { get; set; }
        #endregion

        #region methodes
        /// <summary>
        /// Starts the Conversion (in a seperate thread).
        /// </summary>
        void AddConvertQueue(Stream output, Stream input, SemanticType inType, object tag);

        /// <summary>
        /// Starts the Conversion.
        /// </summary>
        void StartConvert();

        /// <summary>
        /// Stops the Conversion and closes all the Streams.
        /// </summary>
        void StopConvert();

        /// <summary>
        /// Converts the inputStream to the outputStream.
        /// </summary>
        SemanticProcessArgs convertBuilding(Stream OutputStream, Stream InputStream, SemanticType InType);

        /// <summary>
        /// Blocks until the conversion queue holds fewer than u entries, so a producer can throttle
        /// how fast AddConvertQueue is called.
        /// </summary>
        void WaitUntilQueueLower(int u);

        /// <summary>
        /// Gets the last computed result (black magic - do not use!).
        /// </summary>
        /// <returns></returns>
        SemanticProcessArgs getLatestResult();
        #endregion
    }
}
