/*
 * Collects problems inside contexts that are opened and closed. A context is named by a type
 * description with optional source key-value pairs. Warnings carry a problem type, a code and
 * details; errors carry a description, sources and an exception. Each kind has an overload for a
 * single pair.
 */
using System.Collections.Generic;

using MELLAZO.LorvaTo.Import;

namespace MELLAZO.LorvaTo.Interfaces
{
    public interface IProblemReceiver
    {
        void OnStartProblemContext(string strContextTypeDescrption, List<KeyValuePair<string, string>> sourceDescriptions = null);
        void OnStartProblemContext(string strContextTypeDescrption, KeyValuePair<string, string> sourceDescription);
        void OnEndProblemContext();

        void OnWarning(ProblemType type, MAPWarningType problem, List<KeyValuePair<string, string>> details);
        void OnWarning(ProblemType type, MAPWarningType problem, KeyValuePair<string, string> detail);

        void OnError(ProblemType type, string strDescription, List<KeyValuePair<string, string>> errorSourceDescriptions, System.Exception e);
        void OnError(ProblemType type, string strDescription, KeyValuePair<string, string> errorSourceDescription, System.Exception e);
    }
}
