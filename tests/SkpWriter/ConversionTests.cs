/*
 * Runs ConversionWorker directly and through the SkpWriterForm batch, then checks the
 * tab-separated records that the native adapter writes to the .skp file, the log file, progress
 * bars and message boxes. Each test works in its own temporary directory from NewDir. Most tests
 * edit the city.gml sample in the data folder. Run subscribes to both end events before starting
 * and waits until exactly the expected messages have arrived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MelnoNo.Shared.Common_Forms;
using SkpWriterGUI;
using SkpWriterGUI.Properties;
using Xunit;

namespace Tests.SkpWriter
{
    /// <summary>Drives ConversionWorker, the batch through the window, and reads the stand-in's .skp text and the log.</summary>
    public class ConversionTests
    {
        /// <summary>
        /// Two levels above the test base directory, then SkpWriter/data, where city.gml and
        /// terrain.png live.
        /// </summary>
        internal static readonly string Data = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "SkpWriter", "data"));

        // xunit runs a shadow copy of the exe: the stand-in library goes beside it, as beside the exe.
        static ConversionTests()
        {
            string lib = "libSkpAdapter.so", dir = Path.GetDirectoryName(typeof(ConversionWorker).Assembly.Location);
            // The library is copied only when it is missing, so a second run in the same shadow
            // directory does not throw on an existing file.
            if (!File.Exists(Path.Combine(dir, lib)))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, lib), Path.Combine(dir, lib));
        }

        internal static string NewDir()
        {
            // A GUID in "N" form gives a fresh directory name for each call, so output from one
            // test never collides with another.
            string dir = Path.Combine(Path.GetTempPath(), "skp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Starts the worker, waits until it is idle and returns each summary or error message.</summary>
        static string[] Run(ConversionWorker worker, Action start)
        {
            // Concurrent queue because the worker may raise its end events on its own thread while
            // this thread polls.
            var ends = new System.Collections.Concurrent.ConcurrentQueue<string>();
            worker.ConversionSucceeded += (s, e) => ends.Enqueue(e.Value);
            worker.ConversionFailed += (s, e) => ends.Enqueue("failed: " + e.Value.Message);
            start();
            // Polls for at most 600 × 100 ms = 60 s. It keeps waiting while the worker runs or
            // while no end message has arrived yet, so a worker that has not started running yet
            // is not taken as finished.
            for (int i = 0; i < 600 && (worker.IsRunning || ends.IsEmpty); i++)
                Thread.Sleep(100);
            Assert.False(worker.IsRunning);
            return ends.ToArray();
        }

        [Fact]
        public void Convert_WritesGroupsFacesHolesColoursTextureAttributesTinAndLog()
        {
            string skp = Path.Combine(NewDir(), "city.skp");
            var worker = new ConversionWorker("1.8", 5554);
            // Single() requires exactly one end event: one success summary and no failure.
            string summary = Run(worker, () => worker.Start(Path.Combine(Data, "city.gml"), skp, true, true, true, true, false)).Single();

            Assert.DoesNotContain("failed:", summary);
            string text = File.ReadAllText(skp);
            // Each record must appear verbatim. Fields are tab-separated and each record ends in a
            // newline, so the check also pins field order and empty fields.
            foreach (string record in new[] {
                "entry\tOffset_X\t1000\nentry\tOffset_Y\t2000\nentry\tOffset_Z\t100\nentry\timport\ttrue\n",
                "material\t204051051\t204,51,51,1\n", "terrain.png\t-10\t50\t-10\t50\n",
                "group\tB1\ndictionary\tGeneric attribute\nentry\towner\tTown\nentry\tarea\t100.5\ndictionary\tStandard attribute\nentry\tfunction\t1000\nentry\tyearOfConstruction\t1990\n",
                "face\t1\t\tP1\t0,0,0\t10,0,0\t10,0,10\t0,0,10\nhole\t2,0,2\t2,0,4\t4,0,4\t4,0,2\nuv\t0,0\t1,0\t1,1\t0,1\n",
                "face\t0\t204051051\t\t0,0,10\t10,0,10\t10,10,10\t0,10,10\n",
                "entry\tPolygonID\tP3_0\n", "entry\tPolygonID\tP3_1\n", "group\tB2\ndictionary\tGeneric attribute\nentry\towner\tState\n",
                "group\tF1\nface\t3\t\t\t30,0,0\t31,0,0\t31,0,2\t30,0,2\n", "group\tF2\nface\t3\t\t\t40,0,0\t41,0,0\t41,0,2\t40,0,2\n",
                "group\tReliefFeature\nface\t4\t\t\t-10,-10,-1\t50,-10,-1\t-10,50,-1\n",
                "counts\tgroups=5\tfaces=9\tholes=1\tmaterials=2\ttextured=1\ttintextures=1\t" })
                Assert.Contains(record, text);
            // The material record for surface P1 must name the wall.png image.
            Assert.Contains("wall.png", text.Split('\n').Single(l => l.StartsWith("material\tP1\t")));

            string log = File.ReadAllText(worker.LogFilename);
            // The log sits beside the .skp output and is named from the output's base name
            // followed by "_log_".
            Assert.StartsWith(Path.Combine(Path.GetDirectoryName(skp), "city_log_"), worker.LogFilename);
            Assert.Contains(Resources.strLengthUnit + ": " + Resources.strLengthUnitInches, log);
            Assert.Contains("Surface: P3 " + Resources.strSuccessfullyTriangulatedInto + " 2 " + Resources.strTriangles, log);
            Assert.Contains(Resources.strReliefFeature + ": 2 " + Resources.strFrom + " 2", log);
            // Written with \r\n and then converted to Environment.NewLine, so the expected block
            // matches the log on any platform.
            string counts = Resources.strTotalBuildings + ": 4\r\n" + Resources.strTotalSurfaces + ": 6\r\n" + Resources.strSuccessfullyCreated + ": 5\r\n"
                            + Resources.strSuccessfullyTriangulated + ": 1\r\n" + Resources.strPartiallyTriangulated + ": 0\r\n" + Resources.strFailedToCreate + ": 0\r\n";
            Assert.Contains(counts.Replace("\r\n", Environment.NewLine), log);
            // The success summary ends with the same totals block that closes the log.
            Assert.EndsWith(counts.Replace("\r\n", Environment.NewLine), summary);
        }

        [Fact]
        public void Convert_TriangulatesATexturedNonPlanarSurfaceWithAHole()
        {
            string dir = NewDir(), gml = Path.Combine(dir, "city.gml"), skp = Path.Combine(dir, "city.skp");
            // Gives P3's outer ring the id R3, adds an inner ring R4 from 1002 to 1004 as a hole,
            // and inserts texture coordinates for both rings under a new target for P3 ahead of
            // P1's target.
            File.WriteAllText(gml, File.ReadAllText(Path.Combine(Data, "city.gml"))
                .Replace("\"P3\"><gml:exterior><gml:LinearRing>", "\"P3\"><gml:exterior><gml:LinearRing gml:id=\"R3\">")
                .Replace("1000 2000 100</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon>", "1000 2000 100</gml:posList></gml:LinearRing></gml:exterior>"
                         + "<gml:interior><gml:LinearRing gml:id=\"R4\"><gml:posList>1002 2002 100 1004 2002 100 1004 2004 100 1002 2004 100 1002 2002 100</gml:posList></gml:LinearRing></gml:interior></gml:Polygon>")
                .Replace("<app:target uri=\"#P1\">", "<app:target uri=\"#P3\"><app:TexCoordList><app:textureCoordinates ring=\"#R3\">0 0 0 1 1 1 1 0 0 0</app:textureCoordinates>"
                         + "<app:textureCoordinates ring=\"#R4\">0.2 0.2 0.4 0.2 0.4 0.4 0.2 0.4 0.2 0.2</app:textureCoordinates></app:TexCoordList></app:target><app:target uri=\"#P1\">"));
            var worker = new ConversionWorker("1.8", 5554);
            string summary = Run(worker, () => worker.Start(gml, skp, true, true, true, false, false)).Single();

            Assert.DoesNotContain("failed:", summary);
            // A PolygonID of P3_0 shows that the holed, textured P3 was still triangulated and
            // written.
            Assert.Contains("entry\tPolygonID\tP3_0\n", File.ReadAllText(skp));
        }

        /// <summary>The terrain texture keeps its image when the georeferenced texture names a mime type, and its orientation may be written with exponents.</summary>
        [Fact]
        public void Convert_ReadsTheTerrainTextureWithMimeTypeAndExponentOrientation()
        {
            // Each change is applied on its own to a fresh copy, so either form alone must keep
            // the terrain texture.
            foreach (var change in new[] {
                Tuple.Create("<app:imageURI>terrain.png</app:imageURI>", "<app:imageURI>terrain.png</app:imageURI><app:mimeType>image/png</app:mimeType>"),
                Tuple.Create("<app:orientation>1 0 0 -1<", "<app:orientation>1.0E0 0 0 -1.0E0<") })
            {
                string dir = NewDir(), gml = Path.Combine(dir, "city.gml"), skp = Path.Combine(dir, "city.skp");
                File.WriteAllText(gml, File.ReadAllText(Path.Combine(Data, "city.gml")).Replace(change.Item1, change.Item2));
                // The image is copied beside the edited GML so that the relative imageURI
                // resolves.
                File.Copy(Path.Combine(Data, "terrain.png"), Path.Combine(dir, "terrain.png"));
                var worker = new ConversionWorker("1.8", 5554);
                string summary = Run(worker, () => worker.Start(gml, skp, true, true, true, false, false)).Single();

                Assert.DoesNotContain("failed:", summary);
                // The terrain texture record keeps the same extents as with the unedited sample.
                Assert.Contains("terrain.png\t-10\t50\t-10\t50\n", File.ReadAllText(skp));
            }
        }

        [Fact]
        public void Batch_WritesOneSkpAndLogPerFileWithoutOverwriting()
        {
            // The input folder holds two GML files. A city.skp containing "kept" already sits in
            // the output folder, so the writer has to choose another name.
            string input = NewDir(), dir = NewDir();
            File.Copy(Path.Combine(Data, "city.gml"), Path.Combine(input, "city.gml"));
            File.Copy(Tests.GMLParser.GMLParserTests.Sample, Path.Combine(input, "building.gml"));
            File.WriteAllText(Path.Combine(dir, "city.skp"), "kept");
            var messages = new List<string>();
            var closed = new List<bool>();
            var bars = new List<bool>();
            StartTests.RunWindow(form =>
            {
                // Searches nested controls and takes the first match by name.
                Func<string, Control> find = name => form.Controls.Find(name, true)[0];
                foreach (string option in new[] { "_checkProcessTextures", "_checkProcessDiffuseColor", "_checkProcessRelief" })
                    ((CheckBox)find(option)).Checked = false;
                ((CheckBox)find("_checkCreateLog")).Checked = true;
                ((ComboBox)find("_cmbLengthUnit")).SelectedItem = Resources.strLengthUnitMeters;
                // A trailing slash marks both paths as folders, which starts the batch path.
                find("_textInput").Text = input + "/";
                find("_textOutput").Text = dir + "/";
                Button convert = (Button)find("_btnConvert");
                // each progress event has set the maximum of its own bar by the time the next handler runs
                var worker = (ConversionWorker)typeof(SkpWriterForm).GetField("_worker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // Only positive values are checked. Each must equal its bar's Maximum when this
                // handler runs.
                worker.OverallProgressUpdate += (s, e) => { if (e.Value > 0) bars.Add(e.Value == form._pgOverall.Maximum); };
                worker.ProcessProgressUpdate += (s, e) => { if (e.Value > 0) bars.Add(e.Value == form._pgProcess.Maximum); };
                // the batch question is answered Yes; OK is pressed on each summary box
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // ToArray takes a snapshot, because closing a box changes
                    // Application.OpenForms during the loop.
                    foreach (TemplateMessageBox box in Application.OpenForms.OfType<TemplateMessageBox>().Where(b => b.Visible).ToArray())
                    {
                        messages.Add(string.Join("|", StartTests.Texts(box)));
                        // The modal box is the batch question: setting DialogResult answers Yes
                        // and closes it. Non-modal boxes are summaries, closed through their
                        // accept button.
                        if (box.Modal)
                            box.DialogResult = DialogResult.Yes;
                        else
                        {
                            ((Button)box.AcceptButton).PerformClick();
                            closed.Add(box.IsDisposed || !box.Visible);
                        }
                    }
                    // Three messages are the question plus one summary per file. An enabled
                    // Convert button means the batch has ended, so the window can close.
                    if (messages.Count >= 3 && convert.Enabled)
                    {
                        timer.Stop();
                        form.Close();
                    }
                };
                timer.Start();
                convert.PerformClick();
                return 0;
            });

            // Both summary boxes must have closed when OK was clicked.
            Assert.Equal(new[] { true, true }, closed);
            Assert.NotEmpty(bars);
            Assert.All(bars, Assert.True);
            Assert.Equal(3, messages.Count);
            // The question starts with the file count, 2.
            Assert.Contains("2" + Resources.strBatchQuestion, messages[0]);
            Assert.Contains(messages, m => m.Contains(Resources.strOutputFile + ": " + Path.Combine(dir, "city_1.skp")));
            // The existing city.skp is untouched and the new output is city_1.skp.
            Assert.Equal("kept", File.ReadAllText(Path.Combine(dir, "city.skp")));
            Assert.Single(Directory.GetFiles(dir, "city_1_log_*.txt"));
            Assert.Single(Directory.GetFiles(dir, "building_log_*.txt"));
            // options off and metres: no colours, textures or relief; coordinates in inches
            string text = File.ReadAllText(Path.Combine(dir, "city_1.skp"));
            // Metres are selected, so the model header asks for conversion to inches.
            Assert.StartsWith("model\tconvertToInch=1\t", text);
            // 10 m is 10 / 0.0254 = 393.700787 inches, rounded to six decimals.
            Assert.Contains("face\t1\t\t\t0,0,0\t393.700787,0,0\t393.700787,0,393.700787\t0,0,393.700787\n", text);
            Assert.DoesNotContain("entry\timport", text);
            // With colours, textures and relief off, no materials or textured faces are written,
            // and the relief group is absent, giving groups=4.
            Assert.Contains("counts\tgroups=4\tfaces=7\tholes=1\tmaterials=0\ttextured=0\ttintextures=0\t", text);
            Assert.Contains("group\tB1\n", File.ReadAllText(Path.Combine(dir, "building.skp")));
        }

        [Fact]
        public void Cancel_AbortsTheRunningConversion()
        {
            string dir = NewDir(), gml = Path.Combine(dir, "many.gml"), city = File.ReadAllText(Path.Combine(Data, "city.gml"));
            // Start and end bound the first city object member. It is copied 2000 times with B1
            // renamed B0 to B1999, and the file is closed again after the copies.
            int start = city.IndexOf("<core:cityObjectMember>"), end = city.IndexOf("<core:cityObjectMember>", start + 1);
            var many = new StringBuilder(city.Substring(0, start));
            for (int i = 0; i < 2000; i++)
                many.Append(city.Substring(start, end - start).Replace("\"B1\"", "\"B" + i + "\""));
            File.WriteAllText(gml, many.Append("</core:CityModel>").ToString());

            var worker = new ConversionWorker("1.8", 5554);
            // as the cancel button does, once the writer is well into the buildings
            worker.StatusDetailsUpdate += (s, e) => { if (e.Value == "ID: B100") worker.Stop(); };
            string result = Run(worker, () => worker.Start(gml, Path.Combine(dir, "many.skp"), true, true, true, true, false)).Single();

            // Cancelling ends the run with a single failure event carrying the aborted message.
            Assert.Equal("failed: " + Resources.strConversionAborted, result);
            // The log records the abort as well.
            Assert.Contains(Resources.strConversionAborted + ": ", File.ReadAllText(worker.LogFilename));
        }
    }
}
