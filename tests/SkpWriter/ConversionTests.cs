using System;
using System.IO;
using System.Threading;
using SkpWriterGUI;
using Xunit;

namespace Tests.SkpWriter
{
    public class ConversionTests
    {
        // xunit runs a shadow copy of the exe: the stand-in library goes beside it, as beside the exe.
        static ConversionTests()
        {
            string lib = "libSkpAdapter.so", dir = Path.GetDirectoryName(typeof(ConversionWorker).Assembly.Location);
            if (!File.Exists(Path.Combine(dir, lib)))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, lib), Path.Combine(dir, lib));
        }

        static string Run(ConversionWorker worker, Action start)
        {
            string result = null;
            var done = new ManualResetEvent(false);
            worker.ConversionSucceeded += (s, e) => { result = e.Value; done.Set(); };
            worker.ConversionFailed += (s, e) => { result = "FAILED " + e.Value; done.Set(); };
            start();
            Assert.True(done.WaitOne(60000));
            return result;
        }

        [Fact]
        public void Explore()
        {
            string dir = Path.Combine(Path.GetTempPath(), "skp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string skp = Path.Combine(dir, "out.skp");
            var worker = new ConversionWorker("1.8", 5554);
            string r = Run(worker, () => worker.Start(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "SkpWriter", "data", "city.gml")), skp, true, true, true, true, false));
            File.WriteAllText("/tmp/h7/result.txt", typeof(ConversionWorker).Assembly.Location + " " + Environment.CurrentDirectory + "\n" + r + "\n==SKP\n" + (File.Exists(skp) ? File.ReadAllText(skp) : "none") + "\n==LOG\n" + (worker.LogFilename != null ? File.ReadAllText(worker.LogFilename) : "nolog"));
        }
    }
}
