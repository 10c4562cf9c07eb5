/*
 * Declares callbacks for conversion progress: start with all job descriptions, each new job,
 * errors, and completion with a success flag.
 */
namespace MELLAZO.LorvaTo.Interfaces.CCFConverter
{
    using System.Collections.Generic;

    public interface IConversionStateReceiver
    {
        void OnConversionStart(List<string> jobDescriptions);

        void OnNewJob(string jobDescription);

        void OnConversionDone(bool bSuccess, object todo_Result);
        
        void OnError(string description);
    }
}
