/*
 * Collects warnings and errors reported inside nested, named contexts, forwards each call to its
 * registered listeners, and writes two XML files. The details file lists each problem under the
 * chain of contexts that were open when it occurred; the overview file holds counts per problem
 * type and message. Contexts form a stack that OnStartProblemContext pushes and
 * OnEndProblemContext pops. Every warning or error is attached to the innermost context and
 * flushed at once, which opens the details writer on first use and writes any context start
 * elements still pending. When the last context ends, the details document is closed and, if
 * anything was counted, the overview is written; Dispose ends any contexts still open.
 */
using System.Collections.Generic;
using MELLAZO.LorvaTo.Import;
using System.Xml;
using System.IO;
using System;
using MELLAZO.LorvaTo.Interfaces;
using log4net;
using System.Diagnostics;


namespace MELLAZO.LorvaTo
{

    public class ProblemReceiver : IProblemReceiver, System.IDisposable
    {
        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ProblemReceiver));

        /// <summary>
        /// Every start, end, warning and error is passed on to these receivers, except repeated
        /// once-only warnings, which are dropped before forwarding.
        /// </summary>
        public List<IProblemReceiver> Listeners = new List<IProblemReceiver>();

        private readonly String m_strWorkingDirectoryPathOverview;
        private readonly String m_strWorkingDirectoryPathDetail;

        /// <summary>
        /// Stack of open contexts, outermost first; the last entry is the innermost one and
        /// receives every new problem.
        /// </summary>
        private readonly List<ProblemContext> m_ProblemReceiverContext = new List<ProblemContext>();
        /// <summary>
        /// Details writer; it is null until the first problem is flushed and becomes null again
        /// after the last context ends.
        /// </summary>
        private XmlWriter m_Xml;
        /// <summary>
        /// Counts the Context elements written to the details file; OnEndProblemContext uses it to
        /// decide whether to write an end element.
        /// </summary>
        private int m_iOpenStartElements = 0;


        /// <summary>
        /// Always set to the last entry of m_ProblemReceiverContext, or null when no context is
        /// open.
        /// </summary>
        private ProblemContext m_lastProblemReceiverContext;

        /// <summary>
        /// Overview counts: for each ProblemType, how often each warning kind was reported. Two
        /// identical warnings of the same type give a count of 2.
        /// </summary>
        private Dictionary<ProblemType, Dictionary<MAPWarningType, int>> m_Warnings = new Dictionary<ProblemType, Dictionary<MAPWarningType, int>>();
        /// <summary>
        /// The same counts for errors, keyed by description text, so errors that differ only in
        /// wording are counted separately.
        /// </summary>
        private Dictionary<ProblemType, Dictionary<String, int>> m_Errors = new Dictionary<ProblemType, Dictionary<String, int>>();

        /// <summary>
        /// Records which once-only warning kinds have already occurred. Entries are only ever
        /// added, so later occurrences are ignored for the rest of this instance's life.
        /// </summary>
        private Dictionary<MAPWarningType, bool> m_dicOccureOnceWarnings = new Dictionary<MAPWarningType, bool>();


        public ProblemReceiver(String strWorkingPath)
        {
            // Appends a separator if it is missing, so C:\logs becomes C:\logs\ and the files
            // become C:\logs\overview.xml and C:\logs\details.xml.
            if (!strWorkingPath.EndsWith("/") && !strWorkingPath.EndsWith("\\"))
                strWorkingPath += "\\";
            if (!Directory.Exists(strWorkingPath))
                Directory.CreateDirectory(strWorkingPath);
            m_strWorkingDirectoryPathOverview = strWorkingPath + "overview.xml";
            m_strWorkingDirectoryPathDetail = strWorkingPath + "details.xml";
        }
        public ProblemReceiver(String strOverviewPath, String strDetailsPath)
        {
            m_strWorkingDirectoryPathOverview = strOverviewPath;
            m_strWorkingDirectoryPathDetail = strDetailsPath;
            // Creates the parent directory of each file if needed, because XmlWriter.Create cannot
            // create a file in a missing directory.
            if (!Directory.Exists(Path.GetDirectoryName(strOverviewPath)))
                Directory.CreateDirectory(Path.GetDirectoryName(strOverviewPath));
            if (!Directory.Exists(Path.GetDirectoryName(strDetailsPath)))
                Directory.CreateDirectory(Path.GetDirectoryName(strDetailsPath));
        }

        /// <summary>
        /// Overload used by all the reporting methods; it opens the details writer when none exists
        /// yet.
        /// </summary>
        private void FlushProblems()
        {
            FlushProblems(true);
        }
        /// <summary>
        /// Writes to the details file everything not yet written. For each open context, outermost
        /// first, it writes the start element and sources once, then any new errors, then any new
        /// warnings. Walking every open context makes sure the ancestors of the context that
        /// received a problem are opened before it, so nesting in the file follows the nesting of
        /// the calls. Dispose passes false so that no new file is started at that point.
        /// </summary>
        private void FlushProblems(Boolean bCreateIfNotExist)
        {
            try
            {
                if (bCreateIfNotExist && m_Xml == null)
                {
                    var xmlSettings = new XmlWriterSettings();
                    xmlSettings.Indent = true;
                    xmlSettings.NewLineOnAttributes = false;
                    String workingDirectoryPath = this.m_strWorkingDirectoryPathDetail;
                    // Removes any details file left from a previous run before the new one is
                    // created.
                    if (File.Exists(workingDirectoryPath))
                        File.Delete(workingDirectoryPath);
                    m_Xml = XmlWriter.Create(workingDirectoryPath, xmlSettings);
                    m_Xml.WriteStartDocument();
                    // The Details root stays open until the last context ends or the document is
                    // closed.
                    m_Xml.WriteStartElement("Details");
                }
                foreach (var context in m_ProblemReceiverContext)
                {
                    // Start elements are written lazily, so a context appears in the file only if
                    // a problem is flushed while it is open.
                    if (!context.m_bWrittenStart)
                    {
                        m_Xml.WriteStartElement("Context");
                        m_Xml.WriteAttributeString("task", context.m_ContextDescription);
                        if (context.m_SourceDescriptions != null)
                        {
                            foreach (var source in context.m_SourceDescriptions)
                            {
                                m_Xml.WriteStartElement("Source");
                                m_Xml.WriteAttributeString("type", source.Key);
                                m_Xml.WriteAttributeString("value", source.Value);
                                m_Xml.WriteEndElement();
                            }
                        }
                        context.m_bWrittenStart = true;
                        m_iOpenStartElements++;
                    }
                    if (context.m_occuredErrors != null)
                        foreach (var problem in context.m_occuredErrors)
                            if (!problem.bWritten)
                            {
                                m_Xml.WriteStartElement("Error");
                                // Writes an element named after the ProblemType value, with the
                                // description as its text.
                                m_Xml.WriteElementString(problem.m_Type.ToString(), problem.m_Description);
                                if (problem.m_Details != null)
                                    foreach (var detail in problem.m_Details)
                                    {
                                        m_Xml.WriteStartElement("Detail");
                                        m_Xml.WriteAttributeString("Type", detail.Key);
                                        m_Xml.WriteAttributeString("Value", detail.Value);
                                        m_Xml.WriteEndElement();
                                    }
                                m_Xml.WriteEndElement();
                                // Marked as written so that later flushes, which walk the same
                                // lists again, do not repeat it.
                                problem.bWritten = true;
                            }

                    if (context.m_occuredWarnings != null)
                        foreach (var problem in context.m_occuredWarnings)
                            if (!problem.bWritten)
                            {
                                m_Xml.WriteStartElement("Warning");
                                // The warning kind's Text() supplies the message that is written.
                                m_Xml.WriteElementString(problem.m_Type.ToString(), problem.m_Problem.Text());
                                if (problem.m_Details != null)
                                    foreach (var detail in problem.m_Details)
                                    {
                                        m_Xml.WriteStartElement("Detail");
                                        m_Xml.WriteAttributeString("Type", detail.Key);
                                        m_Xml.WriteAttributeString("Value", detail.Value);
                                        m_Xml.WriteEndElement();
                                    }
                                m_Xml.WriteEndElement();
                                problem.bWritten = true;
                            }
                }
            }
            catch (Exception)
            {
                // Any failure while writing is swallowed; with a debugger attached, execution
                // stops here first.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }
        }


        /// <summary>
        /// One open context: its description and sources, the problems reported while it was
        /// innermost, and whether its start element has been written.
        /// </summary>
        private class ProblemContext
        {
            public readonly String m_ContextDescription;
            public readonly List<KeyValuePair<String, String>> m_SourceDescriptions;

            /// <summary>
            /// Both lists stay null until the first warning or error is reported in this context.
            /// </summary>
            public List<Problem> m_occuredWarnings;
            public List<Error> m_occuredErrors;
            public bool m_bWrittenStart;

            public ProblemContext(String description, List<KeyValuePair<String, String>> sources)
            {
                m_ContextDescription = description;
                m_SourceDescriptions = sources;
            }

        }
        /// <summary>
        /// A reported warning with its problem type, kind and details, plus a flag that is set once
        /// it has been written to the details file.
        /// </summary>
        private class Problem
        {
            public readonly ProblemType m_Type;
            public readonly MAPWarningType m_Problem;
            public readonly List<KeyValuePair<String, String>> m_Details;
            public bool bWritten { get; set; }
            public Problem(ProblemType type, MAPWarningType problem, List<KeyValuePair<String, String>> details)
            {
                m_Type = type;
                m_Problem = problem;
                m_Details = details;
            }
        }
        /// <summary>
        /// A reported error with its problem type, description and details, plus the same written
        /// flag.
        /// </summary>
        private class Error
        {
            public readonly ProblemType m_Type;
            public readonly String m_Description;
            public readonly List<KeyValuePair<String, String>> m_Details;

            public bool bWritten { get; set; }

            public Error(ProblemType type, String descr, List<KeyValuePair<String, String>> details)
            {
                m_Type = type;
                m_Description = descr;
                m_Details = details;
            }
        }
        #region ProblemReceiver

        /// <summary>
        /// Forwards the call first, then pushes a new context that becomes the target of later
        /// problems. The caller's list is stored by reference.
        /// </summary>
        public void OnStartProblemContext(String strContextTypeDescrption, List<KeyValuePair<String, String>> sourceDescriptions)
        {
            foreach (var listen in Listeners)
                listen.OnStartProblemContext(strContextTypeDescrption, sourceDescriptions);
            m_lastProblemReceiverContext = new ProblemContext(strContextTypeDescrption, sourceDescriptions);
            m_ProblemReceiverContext.Add(m_lastProblemReceiverContext);
        }

        public void OnStartProblemContext(String strContextTypeDescrption, KeyValuePair<String, String> sourceDescription)
        {
            foreach (var listen in Listeners)
                listen.OnStartProblemContext(strContextTypeDescrption, sourceDescription);
            // Wraps the single source in a one-item list, so both overloads store contexts in the
            // same form.
            m_lastProblemReceiverContext = new ProblemContext(strContextTypeDescrption, new List<KeyValuePair<String, String>>(1) { sourceDescription });
            m_ProblemReceiverContext.Add(m_lastProblemReceiverContext);
        }
        /// <summary>
        /// Pops the innermost context. If its start element was written and more than one Context
        /// element is open, its end element is written now; the outermost one is left to
        /// WriteEndDocument, which closes every open element. Example: A and its child B both had
        /// problems, so the counter is 2. Ending B writes B's end tag and leaves 1; ending A writes
        /// nothing, and closing the document ends A and Details.
        /// </summary>
        public void OnEndProblemContext()
        {
            foreach (var listen in Listeners)
                listen.OnEndProblemContext();
            bool bEndedWritten = false;
            // With no open context, nothing is popped.
            if (m_ProblemReceiverContext.Count > 0)
            {
                bEndedWritten = m_ProblemReceiverContext[m_ProblemReceiverContext.Count - 1].m_bWrittenStart;
                m_ProblemReceiverContext.RemoveAt(m_ProblemReceiverContext.Count - 1);
            }
            m_lastProblemReceiverContext = m_ProblemReceiverContext.Count > 0 ? m_ProblemReceiverContext[m_ProblemReceiverContext.Count - 1] : null;
            if (bEndedWritten && m_iOpenStartElements > 1)
            {
                m_Xml.WriteEndElement();
                m_iOpenStartElements--;
            }
            // When the last context ends, the details document is finished and the overview is
            // written from the accumulated counts.
            if (m_ProblemReceiverContext.Count == 0)
            {
                if (m_Xml != null)
                {
                    m_Xml.WriteEndDocument();
                    m_Xml.Close();
                    m_Xml = null;
                }

                // If no error or warning was counted, no overview file is written. The counts are
                // not reset here, so a later outermost context adds to them.
                if (m_Errors.Count > 0 || m_Warnings.Count > 0)
                {
                    var xmlSettings = new XmlWriterSettings();
                    xmlSettings.Indent = true;
                    xmlSettings.NewLineOnAttributes = false;
                    String workingDirectoryPath = this.m_strWorkingDirectoryPathOverview;
                    if (File.Exists(workingDirectoryPath))
                        File.Delete(workingDirectoryPath);


                    // A local writer is used for the overview; it hides the field, which is
                    // already null at this point.
                    var m_Xml = XmlWriter.Create(workingDirectoryPath, xmlSettings);
                    m_Xml.WriteStartDocument();
                    m_Xml.WriteStartElement("Overview");
                    if (m_Errors.Count > 0 && m_Errors.Count > 0)
                    {
                        m_Xml.WriteStartElement("Errors");
                        foreach (var contextErrors in m_Errors)
                        {
                            // Groups entries by ProblemType: one element per type, holding one
                            // Error element with Text and Count for each distinct description.
                            m_Xml.WriteStartElement(contextErrors.Key.ToString());
                            foreach (var error in contextErrors.Value)
                            {
                                m_Xml.WriteStartElement("Error");
                                {
                                    String strText = error.Key;
                                    m_Xml.WriteElementString("Text", strText);
                                }

                                {
                                    String strText = error.Value.ToString();
                                    m_Xml.WriteElementString("Count", strText);
                                }

                                m_Xml.WriteEndElement();
                            }
                            m_Xml.WriteEndElement();
                        }
                        m_Xml.WriteEndElement();
                    }
                    if (m_Warnings.Count > 0 && m_Warnings.Count > 0)
                    {
                        m_Xml.WriteStartElement("Warnings");
                        // Failures while writing the warning entries are caught here; with a
                        // debugger attached, execution breaks first.
                        try
                        {
                            foreach (var contextWarnings in m_Warnings)
                            {
                                m_Xml.WriteStartElement(contextWarnings.Key.ToString());
                                foreach (var warning in contextWarnings.Value)
                                {
                                    m_Xml.WriteStartElement("Warning");
                                    {
                                        String strText = warning.Key.Text();
                                        m_Xml.WriteElementString("Text", strText);
                                    }

                                    {
                                        String strText = warning.Value.ToString();
                                        m_Xml.WriteElementString("Count", strText);
                                    }

                                    m_Xml.WriteEndElement();
                                }
                                m_Xml.WriteEndElement();
                            }
                        }
                        catch (System.Exception)
                        {
                            if (System.Diagnostics.Debugger.IsAttached)
                                System.Diagnostics.Debugger.Break();
                        }
                        m_Xml.WriteEndElement();
                    }
                    m_Xml.WriteEndElement();
                    m_Xml.WriteEndDocument();
                    m_Xml.Close();
                }
            }
        }

        /// <summary>
        /// The two coordinate warnings are once-only kinds: they are passed on and recorded only
        /// the first time, and every later report of the same kind returns at once, without
        /// forwarding or counting. Any other warning is forwarded, counted under its type and kind,
        /// added to the innermost context and flushed to the details file right away.
        /// </summary>
        public void OnWarning(ProblemType type, MAPWarningType problem, List<KeyValuePair<String, String>> details)
        {
            switch (problem)
            {
                case MAPWarningType.geometry_coordinate_wrong:
                case MAPWarningType.tingeometry_coordinate_wrong:
                    if (m_dicOccureOnceWarnings.ContainsKey(problem))
                        return;
                    m_dicOccureOnceWarnings[problem] = true;
                    break;
            }
            foreach (var listen in Listeners)
                listen.OnWarning(type, problem, details);
            Dictionary<MAPWarningType, int> contextWarnings;
            if (!m_Warnings.TryGetValue(type, out contextWarnings))
            {
                contextWarnings = new Dictionary<MAPWarningType, int>();
                m_Warnings.Add(type, contextWarnings);
            }
            if (!contextWarnings.ContainsKey(problem))
                contextWarnings.Add(problem, 0);
            contextWarnings[problem] = contextWarnings[problem] + 1;

            // Requires an open context. Without one (none started yet, or all ended) this throws
            // NullReferenceException, unlike the single-detail OnError.
            if (m_lastProblemReceiverContext.m_occuredWarnings == null)
                m_lastProblemReceiverContext.m_occuredWarnings = new List<Problem>();

            // The details list is stored by reference.
            var p = new Problem(type, problem, details);
            m_lastProblemReceiverContext.m_occuredWarnings.Add(p);

            FlushProblems();
        }

        /// <summary>
        /// Follows the same path as the list overload, with the single detail wrapped in a one-item
        /// list; like that overload, it expects a context to be open.
        /// </summary>
        public void OnWarning(ProblemType type, MAPWarningType problem, KeyValuePair<String, String> detail)
        {
            switch (problem)
            {
                case MAPWarningType.geometry_coordinate_wrong:
                case MAPWarningType.tingeometry_coordinate_wrong:
                    if (m_dicOccureOnceWarnings.ContainsKey(problem))
                        return;
                    m_dicOccureOnceWarnings[problem] = true;
                    break;
            }
            foreach (var listen in Listeners)
                listen.OnWarning(type, problem, detail);
            Dictionary<MAPWarningType, int> contextWarnings;
            if (!m_Warnings.TryGetValue(type, out contextWarnings))
            {
                contextWarnings = new Dictionary<MAPWarningType, int>();
                m_Warnings.Add(type, contextWarnings);
            }
            if (!contextWarnings.ContainsKey(problem))
                contextWarnings.Add(problem, 0);
            contextWarnings[problem] = contextWarnings[problem] + 1;

            if (m_lastProblemReceiverContext.m_occuredWarnings == null)
                m_lastProblemReceiverContext.m_occuredWarnings = new List<Problem>();

            var p = new Problem(type, problem, new List<KeyValuePair<String, String>>(1) { detail });
            m_lastProblemReceiverContext.m_occuredWarnings.Add(p);

            FlushProblems();
        }





        /// <summary>
        /// Forwards the error to the listeners and logs it through log4net, including the exception
        /// when one is given. It then counts the error under its type and description, attaches it
        /// to the innermost context and flushes it. Like the warning methods, it expects a context
        /// to be open.
        /// </summary>
        public void OnError(ProblemType type, String strDescription, List<KeyValuePair<String, String>> details, Exception e)
        {
            foreach (var listen in Listeners)
                listen.OnError(type, strDescription, details, e);
            if (e != null)
                log.Error(strDescription, e);
            else
                log.Error(strDescription);
            Dictionary<String, int> contextErrors;
            if (!m_Errors.TryGetValue(type, out contextErrors))
            {
                contextErrors = new Dictionary<String, int>();
                m_Errors.Add(type, contextErrors);
            }
            if (!contextErrors.ContainsKey(strDescription))
                contextErrors.Add(strDescription, 0);
            contextErrors[strDescription] = contextErrors[strDescription] + 1;

            if (m_lastProblemReceiverContext.m_occuredErrors == null)
                m_lastProblemReceiverContext.m_occuredErrors = new List<Error>();

            Error p = new Error(type, strDescription, details);
            m_lastProblemReceiverContext.m_occuredErrors.Add(p);

            FlushProblems();
        }

        /// <summary>
        /// Unlike the list overload, this one logs before forwarding.
        /// </summary>
        public void OnError(ProblemType type, String strDescription, KeyValuePair<String, String> detail, Exception e)
        {
            if (e != null)
                log.Error(strDescription, e);
            else
                log.Error(strDescription);
            foreach (var listen in Listeners)
                listen.OnError(type, strDescription, detail, e);
            Dictionary<String, int> contextErrors;
            if (!m_Errors.TryGetValue(type, out contextErrors))
            {
                contextErrors = new Dictionary<String, int>();
                m_Errors.Add(type, contextErrors);
            }
            if (!contextErrors.ContainsKey(strDescription))
                contextErrors.Add(strDescription, 0);
            contextErrors[strDescription] = contextErrors[strDescription] + 1;

            // When no context is open, a fatal message is logged and a context named Fatal is
            // opened, with the detail as its source. That start also reaches the listeners, and
            // the context stays open until it is ended or Dispose ends it.
            if (m_lastProblemReceiverContext == null)
            {
                log.Fatal("ProblemReceiver: m_lastProblemReceiverContext == null");
                this.OnStartProblemContext("Fatal", detail);
            }

            if (m_lastProblemReceiverContext.m_occuredErrors == null)
                m_lastProblemReceiverContext.m_occuredErrors = new List<Error>();
            Error p = new Error(type, strDescription, new List<KeyValuePair<String, String>>(1) { detail });
            m_lastProblemReceiverContext.m_occuredErrors.Add(p);

            FlushProblems();
        }
        #endregion ProblemReceiver

        /// <summary>
        /// Ends every open context, innermost first, which closes the details document and writes
        /// the overview. It then flushes without creating a writer and closes any writer that is
        /// still open.
        /// </summary>
        public void Dispose()
        {
            while (m_ProblemReceiverContext.Count > 0)
                OnEndProblemContext();
            FlushProblems(false);
            if (m_Xml != null)
            {
                m_Xml.WriteEndDocument();
                m_Xml.Close();
                m_Xml = null;
            }
        }
    }
}
