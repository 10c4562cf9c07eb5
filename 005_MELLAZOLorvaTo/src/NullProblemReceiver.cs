/*
 * Implements IProblemReceiver with members that do nothing. Contexts, warnings and errors are all
 * discarded, nothing is logged or written to any file, and GetProblemContextDepth always returns
 * zero.
 */
using System.Collections.Generic;
using MELLAZO.LorvaTo.Import;
using MELLAZO.LorvaTo.Interfaces;
using System;


namespace MELLAZO.LorvaTo
{
    public class NullProblemReceiver : IProblemReceiver
    {
        /// <summary>
        /// The class holds no state, so this one shared object can serve every caller in place of
        /// new instances.
        /// </summary>
        public static NullProblemReceiver Instance = new NullProblemReceiver();
        public NullProblemReceiver()
        {
        }
        public void OnStartProblemContext(String strContextTypeDescrption, List<KeyValuePair<String, String>> sourceDescriptions)
        {
        }

        public void OnStartProblemContext(String strContextTypeDescrption, KeyValuePair<String, String> sourceDescription)
        {
        }
        public void OnEndProblemContext()
        {
        }

        /// <summary>
        /// Always zero, because no context is ever recorded, however many starts have been
        /// reported.
        /// </summary>
        public int GetProblemContextDepth()
        {
            return 0;
        }

        public void OnWarning(ProblemType type, MAPWarningType problem, List<KeyValuePair<String, String>> details)
        {
        }
        public void OnWarning(ProblemType type, MAPWarningType problem, KeyValuePair<String, String> detail)
        {
        }
        public void OnError(ProblemType type, String strDescription, List<KeyValuePair<String, String>> errorSourceDescriptions, Exception e)
        {
        }


        public void OnError(ProblemType type, String strDescription, KeyValuePair<String, String> errorSourceDescription, Exception e)
        {
        }
    }
}
