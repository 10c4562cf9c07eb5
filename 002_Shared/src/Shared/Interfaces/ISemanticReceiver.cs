using Shared.Classes;

namespace Shared.Interfaces
{
    /// <summary>
    /// The two flags let a receiver turn off semantic output or only the binary wrapper.
    /// </summary>
    public interface ISemanticReceiver
    {
        bool SemanticEnabled { get; } //hide all semantic stuff
        bool BinarySemanticEnabled { get; } //provide binary wrapper
      
        void OnSemanticParsed(ISemantic semantic);
        /// <summary>
        /// Lets a caller wait until parsed semantics have been written before going on.
        /// </summary>
        void WaitUntilSemanticIsWritten();
        void OnSemanticReady();
    }
}
