/*
 * Converts city model folders between an uncompressed .ccf layout and a compressed .zcf layout,
 * and switches point-cloud and panorama files between plain and compressed forms. ZipModel picks
 * the path: a binary .ccf is compressed whole, otherwise the 2.x converter is tried, and the 3.0
 * converter runs if 2.x declines. The text converters compress each model data file and update the
 * matching entries in the deserialized .ccm objects. They then store the MD5 of each serialized
 * .ccm in the index .ccm and put the index hash into the feature file written as .zcf. UnzipModel
 * rebuilds the plain layout by extracting and copying. Results and progress are reported mainly
 * through the three events, not through return values.
 */
using System;
using System.Runtime.CompilerServices;

using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

using Shared.Core;
using Shared.Core.Common;
using Shared.Classes;
using Shared.XML;
using Shared.Formats.Utils;
using Shared.Formats.Common;

namespace Shared.CCF
{
    /// <summary>
    /// Keeps no model data between calls, only the 7-Zip switch, the version value and the event
    /// subscribers, so one instance can run several conversions one after another.
    /// </summary>
    public class ModelZipperUnzipper
    {
        /// <summary>
        /// Thread entry form of ZipModel. The single object parameter fits single-object thread
        /// delegates. It must be an object array whose first two items are the input path and the
        /// output folder, or the casts throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZipModel_async(object o)
        {
            object[] array = (object[])o;

            this.ZipModel((string)array[0], (string)array[1]);
        }

        /// <summary>
        /// Dispatches on the input path. A .ccf goes first to the binary check; if that returns
        /// false the 2.x converter is tried, and only its false result leads to 3.0. A file named
        /// NAVVIS_PointCloud or NAVVIS_pointcloud, or NAVVIS_Panorama or NAVVIS_panorama, converts
        /// the whole folder that holds it. Any other path does nothing and raises no event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZipModel(string strCcfFile, string strOutPath)
        {
            DateTime stTime = DateTime.Now;

            // Reset to 2.0 on each call and raised to 3.0 only when the 3.0 converter is chosen.
            this.m_bCCFVersion = 2.0f;
            if (Path.GetExtension(strCcfFile) == ".ccf")
            {
                bool bBinaryCCF;
                // Only the binary branch needs a handler here, because the 2.x and 3.0 converters
                // catch their own errors and raise OperationFailed themselves.
                try
                {
                    bBinaryCCF = this.ZipModel_BinaryCCF(strCcfFile, strOutPath);
                }
                catch (Exception ex)
                {
                    // A failing binary conversion stops here, so the text converters are not tried
                    // on the same file.
                    this.OperationFailed?.Invoke(this, new EventArgs<Exception>(ex));
                    return;
                }
                // True means the binary path already wrote the output, so the text converters must
                // not run as well.
                if (bBinaryCCF)
                {
                    // ignore
                }
                else if (this.ZipModel_Ver2(strCcfFile, strOutPath))
                {
                    // ignore
                }
                else //ccf3.0
                {
                    // Reached only when ZipModel_Ver2 returned false, which it does when a .ccm
                    // fails to deserialize with the 2.x serializer or its Version does not start
                    // with "2.".
                    this.m_bCCFVersion = 3.0f;
                    this.ZipModel_Ver3(strCcfFile, strOutPath);
                }
            }
            else if (Path.GetFileName(strCcfFile) == "NAVVIS_PointCloud" ||
                     Path.GetFileName(strCcfFile) == "NAVVIS_pointcloud") // point cloud only
            {
                try
                {
                    // Passes the folder that holds the marker file, so every file in that folder
                    // tree is converted into strOutPath, not just the marker.
                    this.ZipOrUnzipPointCloud(Path.GetDirectoryName(strCcfFile), strOutPath);
                    this.OperationSucceeded?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    this.OperationFailed?.Invoke(this, new EventArgs<Exception>(ex));
                }
            }
            else if (Path.GetFileName(strCcfFile) == "NAVVIS_Panorama" ||
                     Path.GetFileName(strCcfFile) == "NAVVIS_panorama") // panorama only
            {
                try
                {
                    // Passes the marker's folder; only the top-level files of that folder are
                    // processed.
                    ZipOrUnzipPanorama(Path.GetDirectoryName(strCcfFile), strOutPath);
                    this.OperationSucceeded?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    this.OperationFailed?.Invoke(this, new EventArgs<Exception>(ex));
                }
            }

            TimeSpan dt = DateTime.Now - stTime;
        }

        /// <summary>
        /// Treats the .ccf as binary unless its first line is empty or begins with "&lt;Files&gt;",
        /// in which case it returns false without writing anything. For a binary file the pc and
        /// Panorama folders next to it are converted first. The .ccf stream itself is then
        /// compressed with 7-Zip into &lt;name&gt;.zcf in strOutPath. Exceptions propagate to
        /// ZipModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ZipModel_BinaryCCF(string strCcfFile, string strOutPath)
        {
            using (FileStream fs = new FileStream(strCcfFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var sr = new StreamReader(fs);
                // StreamReader reads ahead into its own buffer, which moves fs well past the first
                // line.
                var filesTag = sr.ReadLine();
                if (String.IsNullOrEmpty(filesTag) || filesTag.StartsWith("<Files>"))
                {
                    return false;
                }

                // Sibling folders are resolved relative to the .ccf's own directory.
                var inPath = Path.GetDirectoryName(strCcfFile);

                var pcPath = inPath + "\\pc";
                if (Directory.Exists(pcPath))
                {
                    var outFilePointCloud = strOutPath + "\\pc";
                    this.ZipOrUnzipPointCloud(pcPath, outFilePointCloud);
                }
                var panoPath = inPath + "\\Panorama";
                if (Directory.Exists(panoPath))
                {
                    var outPanoramaPath = strOutPath + "\\Panorama";
                    ZipOrUnzipPanorama(panoPath, outPanoramaPath);
                }

                const bool use7Zip = true;

                // Rewinds past the reader's buffered read so the archive receives the file from
                // byte zero.
                fs.Position = 0;
                var name = Path.GetFileName(strCcfFile);
                // Example: in\city.ccf yields strOutPath\city.zcf, while the entry inside keeps
                // the name city.ccf.
                var outFile = Path.Combine(strOutPath, Path.GetFileNameWithoutExtension(name) + ".zcf");
                CompressionHelper.Compress(use7Zip, fs, name, outFile);
            }
            return true;
        }

        /// <summary>
        /// Converts a text-layout 2.x model. It returns false before copying or compressing any
        /// file when a .ccm cannot be deserialized or is not version 2.x. After that point every
        /// failure is raised through OperationFailed and the method still returns true, so ZipModel
        /// does not fall back to 3.0 once 2.x work has begun.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ZipModel_Ver2(string strCcfFile, string strOutPath)
        {
            try
            {
                if (!Directory.Exists(strOutPath))
                    Directory.CreateDirectory(strOutPath);

                // This is the folder that holds the .ccf file; model data is read from its model
                // subfolder.
                string model_name = Path.GetDirectoryName(strCcfFile); 
                string model_folder = model_name + "\\model";
                string strModelFolder = strOutPath + "\\model";
                if (!Directory.Exists(strModelFolder))
                    Directory.CreateDirectory(strModelFolder);

                // The same serializer reads every .ccm now and writes them back after their file
                // entries are updated.
                var serializer = CompactCityModel.GetSerializer();

                bool isCaptechM = false;
                string strCCMExt = "*.ccm";
                var ccmFilenames = Directory.GetFiles(model_folder, strCCMExt);
                // Keyed by .ccm file name without extension, the same form GetCCMHeapKey(int, int)
                // returns, so each data file can find the .ccm that lists it.
                var ccmDicn = new Dictionary<string, CompactCityModel>();
                // Set from ccm_index.ccm. The overlay and hash steps below dereference it, so a
                // model without that file ends in OperationFailed.
                CompactCityModel ccmBase = null;

                foreach (var ccmFilename in ccmFilenames)
                {
                    CompactCityModel ccm;
                    using (FileStream fs = new FileStream(ccmFilename, FileMode.Open))
                    {
                        try
                        {
                            // A deserialization error or a non-2.x version returns false at once,
                            // which makes ZipModel try the 3.0 converter.
                            ccm = (CompactCityModel)serializer.Deserialize(fs);

                            if (!ccm.Version.StartsWith("2."))
                            {
                                return false;
                            }
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    }

                    // Example: model\ccm_index.ccm gives the tag ccm_index, which marks the index
                    // model.
                    var ccmTag = Path.GetFileNameWithoutExtension(ccmFilename);
                    if (ccmTag == "ccm_index")
                    {
                        ccmBase = ccm;
                    }

                    ccmDicn.Add(ccmTag, ccm);

                    // If any .ccm lists a first geometry file already ending in .czg, isCaptechM
                    // is set and ZipFile_Ver2 gets no dictionary, so the file entries stay as
                    // read.
                    if (ccm.FileList != null && ccm.FileList.CompactGeometryFiles[0].name.EndsWith(".czg")) // Captech M
                    {
                        isCaptechM = true;
                    }
                }

                // Every file in the model folder is visited. .ccm files are skipped because their
                // data is rewritten below, and .info files are not copied here; overlay ones
                // listed in the index are packed by ZipOverlay.
                var files = Directory.GetFiles(model_folder);
                int nFileIdx = 0;
                // Counts all files, including skipped ones, so the reported percentage is a share
                // of the whole folder.
                int nFileCnt = files.Length;
                foreach (var file in files)
                {
                    if (file.EndsWith(".ccm") || file.EndsWith(".info"))
                    { // ignore
                        continue;
                    }
                    else if (file.EndsWith(".ccm.zcm"))
                    {
                        File.Copy(file, strModelFolder + "\\" + Path.GetFileName(file));
                        continue;
                    }
                    else
                    {
                        // A third-to-last character of 'c' selects data files such as .ccg, .ccb
                        // and .cct for compression; any other file is copied unchanged. When a
                        // dictionary is passed, ZipFile_Ver2 throws for such names that end in
                        // another letter, and the conversion ends in OperationFailed.
                        if (file[file.Length - 3] == 'c')
                        {
                            ZipFile_Ver2(isCaptechM ? null : ccmDicn, file, strModelFolder); // Captech M: no need to build ccmdicn
                        }
                        else
                        {
                            File.Copy(file, strModelFolder + "\\" + Path.GetFileName(file));
                        }

                        if (this.OperationProgress != null)
                        {
                            // The post-increment means the test sees 0, 20, 40 and so on, while
                            // the value sent is already one higher: the first data file reports
                            // 100*1/nFileCnt.
                            if (nFileIdx++ % 20 == 0)
                            {
                                this.OperationProgress.Invoke(this, new EventArgs<float>(100.0f * Convert.ToSingle(nFileIdx) / Convert.ToSingle(nFileCnt)));
                            }
                        }
                    }
                }

                // compact overlay
                if (ccmBase.FileList != null && ccmBase.FileList.CompactOverlayFiles != null)
                {
                    // Each overlay listed in the index is zipped, and its entry gets the new
                    // archive's size and MD5. This must happen before ccmBase is serialized and
                    // hashed below.
                    foreach (var file in ccmBase.FileList.CompactOverlayFiles)
                    {
                        ModelZipperUnzipper.ZipOverlay(
                            model_folder + "\\", file.name,
                            strModelFolder + "\\",
                            out long size, out string hash);
                        // Overwrites the entry in place, so the values are carried into the index
                        // XML written later.
                        file.size = size;
                        file.cchash = hash;
                    }
                }

                // write locus-index
                var ccmLst = new List<Pair<string, Stream>>();
                // Serializes every child .ccm after ZipFile_Ver2 has updated its entries, stores
                // its MD5 in ccmBase.CCMHashes and keeps the stream for writing. A record with the
                // same tag is updated in place, otherwise one is appended, so repeated runs do not
                // add duplicates.
                foreach (var kvp in ccmDicn)
                {
                    String tag = kvp.Key;
                    CompactCityModel ccm = kvp.Value;
                    // The index is skipped here because it must be serialized last, after it holds
                    // all child hashes.
                    if (tag == "ccm_index")
                    {
                        continue;
                    }

                    var ss = new MemoryStream();
                    serializer.Serialize(ss, ccm);
                    ss.Position = 0;
                    var md5str = CoreTools.GetMD5HashAsString(ss);
                    // Hashing leaves the stream at its end; rewinding lets Compress read the full
                    // XML.
                    ss.Position = 0;

                    if (ccmBase.CCMHashes == null)
                    {
                        ccmBase.CCMHashes = new List<CCMHash>();
                    }
                    CCMHash rec = null;
                    foreach (CCMHash h in ccmBase.CCMHashes)
                    {
                        if (h.CCM == tag)
                        {
                            rec = h;
                            break;
                        }
                    }
                    if (rec == null)
                    {
                        rec = new CCMHash() { CCM = tag, Hash = null };
                        ccmBase.CCMHashes.Add(rec);
                    }
                    rec.Hash = md5str;

                    ccmLst.Add(new Pair<string, Stream>(tag, ss));
                }

                // The index is serialized only after all child hashes are set, so its own hash
                // covers them. That hash goes into the feature file, giving the chain .zcf to
                // ccm_index to each child .ccm.
                var ssBase = new MemoryStream();
                serializer.Serialize(ssBase, ccmBase);
                ssBase.Position = 0;
                var ccm_index_hash = CoreTools.GetMD5HashAsString(ssBase);
                ssBase.Position = 0;
                ccmLst.Add(new Pair<string, Stream>("ccm_index", ssBase));

                foreach (var pair in ccmLst)
                {
                    // V1 is the tag without extension, such as ccm_index.
                    var strName = pair.V1;
                    var ss = pair.V2;
                    var strOutPathTmp = strModelFolder + "\\" + strName + ".zcm";
                    // Each .ccm becomes <tag>.zcm with the entry named <tag>.ccm; for example
                    // ccm_index.zcm holds ccm_index.ccm.
                    CompressionHelper.Compress(false, ss, strName + ".ccm", strOutPathTmp);
                }

                //################################################################################
                // zcf file
                var fs2 = new FileStream(strCcfFile, FileMode.Open);
                // The feature file is read back from the source .ccf so that only its CCMHash
                // changes before it is rewritten.
                var cf = (CompactCityFeature)CompactCityFeature.GetSerializer().Deserialize(fs2);
                fs2.Close();
                cf.CCMHash = (string)ccm_index_hash;

                MemoryStream ss2 = new MemoryStream();
                // SaveAndAuthenticate writes the feature XML into ss2, which is rewound before
                // compression.
                new Shared.Auth.XML.XmlAuthenticater("AUTH_KEY_PLACEHOLDER").SaveAndAuthenticate(ss2, cf);
                ss2.Position = 0;
                // Example: city.ccf gives strOutPath\city.zcf, and the entry inside is named
                // city.ccf again.
                var strCzf = strOutPath + "\\" + Path.GetFileName(strCcfFile).Replace(".ccf", ".zcf");
                CompressionHelper.Compress(false, ss2, Path.GetFileName(strCzf).Replace(".zcf", ".ccf"), strCzf);

                // ZipSemantic copies the semantics folder (CCFPathes.SemanticPath). The block below
                // copies the top-level files of the separate Semantic folder, so the targets differ.
                ZipSemantic(model_name, strOutPath);

                var semanticPath = model_name + "\\Semantic";
                if (Directory.Exists(semanticPath))
                {
                    // The trailing separator lets file names be appended directly below.
                    var outSemanticFolder = strOutPath + "\\Semantic\\";
                    if (!Directory.Exists(outSemanticFolder))
                    {
                        Directory.CreateDirectory(outSemanticFolder);
                    }

                    var alnFiles = Directory.GetFiles(model_name + "\\Semantic");
                    if (alnFiles != null)
                    {
                        foreach (var alnfile in alnFiles)
                        {
                            // File.Copy without overwrite throws if the target already exists,
                            // which ends the conversion in OperationFailed.
                            File.Copy(alnfile, outSemanticFolder + Path.GetFileName(alnfile));
                        }
                    }
                }

                // Raised only after every step above has finished; any exception goes to the catch
                // below instead.
                if (this.OperationSucceeded != null)
                {
                    this.OperationSucceeded(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                if (this.OperationFailed != null)
                {
                    this.OperationFailed(this, new EventArgs<Exception>(ex));
                }
            }
            return true;
        }

        /// <summary>
        /// Converts a text-layout 3.0 model on the 2.x pattern, with these differences: dictionary
        /// keys keep the .ccm extension, .ccg and .ccb files with the same block index are
        /// compressed as a pair, and compression follows _bUse7ZipForCCF3. Landmark, pc and
        /// Panorama folders are also carried over. It always returns true, and failures go through
        /// OperationFailed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ZipModel_Ver3(string strCcfFile, string strOutPath)
        {
            try
            {
                if (!Directory.Exists(strOutPath))
                {
                    Directory.CreateDirectory(strOutPath);
                }

                string strSrcModelPath = Path.GetDirectoryName(strCcfFile);
                string srcModelDataPath = strSrcModelPath + "\\model";
                string strDstModelDataPath = strOutPath + "\\model";
                if (!Directory.Exists(strDstModelDataPath))
                {
                    Directory.CreateDirectory(strDstModelDataPath);
                }

                var serializer = Shared.CCF3.CompactCityModel.GetSerializer();
                string strCCMExt = "*.ccm";
                // No version check is made here; a deserialization error throws into the catch and
                // ends in OperationFailed.
                var ccmFilenames = Directory.GetFiles(srcModelDataPath, strCCMExt);
                var ccmDicn = new Dictionary<string, Shared.CCF3.CompactCityModel>();
                Shared.CCF3.CompactCityModel ccmBase = null;

                foreach (var ccmFilename in ccmFilenames)
                {
                    Shared.CCF3.CompactCityModel ccm;
                    using (FileStream fs = new FileStream(ccmFilename, FileMode.Open))
                    {
                        ccm = (Shared.CCF3.CompactCityModel)serializer.Deserialize(fs);
                    }

                    // The key keeps its extension, for example ccm_index.ccm, to match the lookup
                    // names ZipFile_Ver3 builds from GetCCMHeapKey plus ".ccm".
                    var ccmTag = Path.GetFileName(ccmFilename);
                    if (ccmTag == "ccm_index.ccm")
                    {
                        ccmBase = ccm;
                    }

                    ccmDicn.Add(ccmTag, ccm);
                }

                var files = Directory.GetFiles(srcModelDataPath);

                // Holds .ccg and .ccb files that are waiting for their partner with the same block
                // index; V1 is the .ccg file and V2 the .ccb. The capacity files.Length / 3 is
                // only an initial size hint.
                Dictionary<BlockIdx, Pair<string>> ccpDicn = new Dictionary<BlockIdx, Pair<string>>(files.Length / 3);

                int nFileIdx = 0;
                int nFileCnt = files.Length;
                foreach (var file in files)
                {
                    // Same skip and copy rules as 2.x: .ccm and .info files are left for later
                    // steps, and ready .ccm.zcm files are copied unchanged.
                    if (file.EndsWith(".ccm") || file.EndsWith(".info"))
                    { // ignore
                        continue;
                    }
                    else if (file.EndsWith(".ccm.zcm"))
                    {
                        File.Copy(file, strDstModelDataPath + "\\" + Path.GetFileName(file));
                        continue;
                    }
                    else
                    {
                        bool isZCP = file.EndsWith(".ccg");
                        bool isZCM = file.EndsWith(".ccb");

                        if (isZCP || isZCM)
                        {
                            // BlockIdx is built from the name without extension, so x.ccg and
                            // x.ccb map to the same key.
                            var key = new BlockIdx(Path.GetFileNameWithoutExtension(file));

                            Pair<string> ccp;
                            if (!ccpDicn.TryGetValue(key, out ccp))
                            {
                                ccp = new Pair<string>();
                                ccpDicn.Add(key, ccp);
                            }

                            if (isZCP)
                            {
                                ccp.V1 = file;
                            }
                            if (isZCM)
                            {
                                ccp.V2 = file;
                            }

                            // Once both halves are present, the pair is removed from the waiting
                            // set and both files are compressed, so a completed pair is never
                            // handled again after the loop.
                            if (ccp.V1 != null && ccp.V2 != null)
                            {
                                ccpDicn.Remove(key);
                                ZipFile_Ver3(this._bUse7ZipForCCF3, ccmDicn, ccp.V1, strDstModelDataPath);
                                ZipFile_Ver3(this._bUse7ZipForCCF3, ccmDicn, ccp.V2, strDstModelDataPath);
                                // Counts both files of the pair toward progress.
                                nFileIdx += 2;
                            }
                        }
                        else if (file.EndsWith(".cct"))
                        {
                            // .cct texture files have no partner and are compressed on their own.
                            ZipFile_Ver3(this._bUse7ZipForCCF3, ccmDicn, file, strDstModelDataPath);

                            ++nFileIdx;
                        }
                        else
                        {
                            // Files of any other extension are copied unchanged; File.Copy throws
                            // if a file with the same name already exists in the output.
                            File.Copy(file, strDstModelDataPath + "\\" + Path.GetFileName(file));

                            ++nFileIdx;
                        }
                        if (this.OperationProgress != null)
                        {
                            if (nFileIdx % 20 == 0)
                            {
                                this.OperationProgress.Invoke(this, new EventArgs<float>(100.0f * Convert.ToSingle(nFileIdx) / Convert.ToSingle(nFileCnt)));
                            }
                        }
                    }
                }

                // Compresses each leftover entry that holds only a .ccg or only a .ccb. Each entry
                // counts as one progress step.
                foreach (var ccp in ccpDicn.Values)
                {
                    if (ccp == null)
                    {
                        continue;
                    }
                    if (ccp.V1 != null)
                    {
                        ZipFile_Ver3(this._bUse7ZipForCCF3, ccmDicn, ccp.V1, strDstModelDataPath);
                    }
                    if (ccp.V2 != null)
                    {
                        ZipFile_Ver3(this._bUse7ZipForCCF3, ccmDicn, ccp.V2, strDstModelDataPath);
                    }

                    ++nFileIdx;
                    if (this.OperationProgress != null)
                    {
                        if (nFileIdx % 20 == 0)
                        {
                            this.OperationProgress.Invoke(this, new EventArgs<float>(100.0f * Convert.ToSingle(nFileIdx) / Convert.ToSingle(nFileCnt)));
                        }
                    }
                }

                // Same hashing scheme as 2.x. Because the dictionary key carries .ccm, the tag for
                // the CCMHash record and the .zcm name is the name without extension
                // (ccm_index.ccm becomes ccm_index).
                var ccmLst = new List<Pair<string, Stream>>();
                foreach (var kvp in ccmDicn)
                {
                    String file = kvp.Key;
                    String tag = System.IO.Path.GetFileNameWithoutExtension(file);
                    Shared.CCF3.CompactCityModel ccm = kvp.Value;
                    // The index is skipped here because it must be serialized last, after it holds
                    // all child hashes.
                    if (file == "ccm_index.ccm")
                    {
                        continue;
                    }

                    var ss = new MemoryStream();
                    serializer.Serialize(ss, ccm);
                    ss.Position = 0;
                    var md5str = CoreTools.GetMD5HashAsString(ss);
                    ss.Position = 0;

                    if (ccmBase.CCMHashes == null)
                    {
                        ccmBase.CCMHashes = new List<Shared.CCF3.CCMHash>();
                    }
                    Shared.CCF3.CCMHash rec = null;
                    foreach (Shared.CCF3.CCMHash h in ccmBase.CCMHashes)
                    {
                        if (h.CCM == tag)
                        {
                            rec = h;
                            break;
                        }
                    }
                    if (rec == null)
                    {
                        rec = new Shared.CCF3.CCMHash() { CCM = tag, Hash = null };
                        ccmBase.CCMHashes.Add(rec);
                    }
                    // Set whether the record is new or reused, so the hash always reflects the
                    // entries as updated in this run.
                    rec.Hash = md5str;

                    ccmLst.Add(new Pair<string, Stream>(tag, ss));
                }

                // Serialized after all child hashes are set, so the index hash stored in the
                // feature file covers them.
                var ssBase = new MemoryStream();
                serializer.Serialize(ssBase, ccmBase);
                ssBase.Position = 0;

                var ccm_index_hash = CoreTools.GetMD5HashAsString(ssBase);
                ssBase.Position = 0;
                ccmLst.Add(new Pair<string, Stream>("ccm_index", ssBase));

                foreach (var pair in ccmLst)
                {
                    // V1 is already without extension, so the name is unchanged, for example
                    // ccm_index.
                    var strName = Path.GetFileNameWithoutExtension(pair.V1);
                    var ss = pair.V2;
                    var strOutPathTmp = strDstModelDataPath + "\\" + strName + ".zcm";

                    // The stream overload of ZipFile_Ver3 only compresses; no dictionary entry is
                    // touched for .ccm files.
                    ZipFile_Ver3(this._bUse7ZipForCCF3, ss, strName + ".ccm", strOutPathTmp);
                }

                //################################################################################
                // zcf file
                using (FileStream fsCCF = new FileStream(strCcfFile, FileMode.Open))
                {
                    // The feature file is re-read from the source .ccf, given the index hash and
                    // written to <name>.zcf as in the 2.x path, but compressed with
                    // _bUse7ZipForCCF3.
                    var xmlReader = CompactCityFeature.GetSerializer();
                    var cf = (CompactCityFeature)xmlReader.Deserialize(fsCCF);
                    fsCCF.Close();

                    cf.CCMHash = (string)ccm_index_hash;
                    MemoryStream ss2 = new MemoryStream();
                    new Shared.Auth.XML.XmlAuthenticater("AUTH_KEY_PLACEHOLDER").SaveAndAuthenticate(ss2, cf);
                    ss2.Position = 0;

                    // Example: city.ccf gives strOutPath\city.zcf, whose entry is named city.ccf.
                    var strCzf = strOutPath + "\\" + Path.GetFileName(strCcfFile).Replace(".ccf", ".zcf");
                    ZipFile_Ver3(this._bUse7ZipForCCF3, ss2, Path.GetFileName(strCzf).Replace(".zcf", ".ccf"), strCzf);
                }

                // As in 2.x, ZipSemantic copies the semantics folder and the block below the
                // top-level files of the separate Semantic folder.
                ZipSemantic(strSrcModelPath, strOutPath);

                var semanticPath = strSrcModelPath + "\\Semantic";
                if (Directory.Exists(semanticPath))
                {
                    var outSemanticFolder = strOutPath + "\\Semantic\\";
                    if (!Directory.Exists(outSemanticFolder))
                    {
                        Directory.CreateDirectory(outSemanticFolder);
                    }

                    var alnFiles = Directory.GetFiles(strSrcModelPath + "\\Semantic");
                    if (alnFiles != null)
                    {
                        foreach (var alnfile in alnFiles)
                        {
                            File.Copy(alnfile, outSemanticFolder + Path.GetFileName(alnfile));
                        }
                    }
                }

                // Landmark files are copied flat, top level only; subfolders are not copied.
                var landmarkPath = strSrcModelPath + "\\Landmark";
                if (Directory.Exists(landmarkPath))
                {
                    var outLandmarkFolder = strOutPath + "\\Landmark\\";
                    if (!Directory.Exists(outLandmarkFolder))
                    {
                        Directory.CreateDirectory(outLandmarkFolder);
                    }

                    var landmarkFiles = Directory.GetFiles(strSrcModelPath + "\\Landmark");
                    if (landmarkFiles != null)
                    {
                        foreach (var landmarkfile in landmarkFiles)
                        {
                            File.Copy(landmarkfile, outLandmarkFolder + Path.GetFileName(landmarkfile));
                        }
                    }
                }

                // pc and Panorama are converted after the model and feature files. An exception
                // from the panorama step still reaches the catch and leads to OperationFailed
                // instead of OperationSucceeded.
                var pcPath = strSrcModelPath + "\\pc";
                if (Directory.Exists(pcPath))
                {
                    var outFilePointCloud = strOutPath + "\\pc";
                    this.ZipOrUnzipPointCloud(pcPath, outFilePointCloud);
                }

                var panoPath = strSrcModelPath + "\\Panorama";
                if (Directory.Exists(panoPath))
                {
                    var outPanoramaPath = strOutPath + "\\Panorama";
                    ZipOrUnzipPanorama(panoPath, outPanoramaPath);
                }

                if (this.OperationSucceeded != null)
                {
                    this.OperationSucceeded(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                if (this.OperationFailed != null)
                {
                    this.OperationFailed(this, new EventArgs<Exception>(ex));
                }
            }

            return true;
        }

        /// <summary>
        /// Packs one overlay into a zip written as &lt;tag&gt;.overlay.info in outFolder: its info
        /// file plus the folder named after it. Returns the archive's byte length and MD5. Example:
        /// name a.overlay.info is read as folder\a.info together with folder\a. Both must exist or
        /// FileNotFoundException is thrown. folder and outFolder must end with a separator because
        /// names are appended directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ZipOverlay(
            string folder, string name, string outFolder,
            out long size, out string hash)
        {
            // Index entries may name the packed form; the source info file uses the plain .info
            // extension.
            if (name.EndsWith(".overlay.info"))
            {
                name = name.Replace(".overlay.info", ".info");
            }
            if (!File.Exists(folder + name))
            {
                throw new FileNotFoundException("Could not found the overlay info file: " + name);
            }

            var tag = Path.GetFileNameWithoutExtension(name);
            // An overlay without its data folder counts as missing and throws.
            if (!Directory.Exists(folder + tag))
            { // empty overlay
                throw new FileNotFoundException("Could not found the overlay data file: " + name);
            }

            var fs1 = new FileStream(folder + name, FileMode.Open);

            var zipfile = new Ionic.Zip.ZipFile();
            zipfile.AddEntry(name, fs1);
            // The folder's contents are stored under the tag as a directory inside the archive.
            zipfile.AddDirectory(folder + tag, tag);

            // FileMode.CreateNew throws if the archive already exists, so a second run into the
            // same output folder fails here.
            var outFs = new FileStream(outFolder + tag + ".overlay.info", FileMode.CreateNew);
            zipfile.Save(outFs);
            zipfile.Dispose();

            // Rewinds after Save so the hash covers the whole archive; the size comes from the
            // same stream.
            outFs.Position = 0;
            size = outFs.Length;
            hash = CoreTools.GetMD5HashAsString(outFs);
            outFs.Close();
            fs1.Close();
        }

        /// <summary>
        /// Compresses one .ccg, .ccb or .cct file into the output folder, with the middle 'c' of
        /// its extension replaced by 'z', unless that output already exists. With a dictionary, it
        /// then renames the matching entry of the owning .ccm and stores the compressed size; the
        /// owning .ccm comes from the block numbers at the start of the name. Any failure is
        /// rethrown after an optional debugger break.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ZipFile_Ver2(Dictionary<string, CompactCityModel> dicCcm, string inccfFile, string outzcfPath)
        {
            try
            {
                string fileName = Path.GetFileName(inccfFile);
                string strOutFile = fileName;
                // Example: 0012_0034.ccg has length 13. Removing index 10 gives 0012_0034.cg, and
                // inserting z at index 10 gives 0012_0034.czg.
                strOutFile = strOutFile.Remove(strOutFile.Length - 3, 1);
                strOutFile = outzcfPath + "\\" + strOutFile.Insert(strOutFile.Length - 2, "z");
                long lSize = 0;
                // An existing output is kept and only its length is read, so reruns skip
                // compression but still update the entries.
                if (!File.Exists(strOutFile))
                {
                    lSize = CompressionHelper.Compress(false, inccfFile, strOutFile);
                }
                else
                {
                    lSize = new FileInfo(strOutFile).Length;
                }

                if (dicCcm != null)
                {
                    var ext = fileName[fileName.Length - 1];

                    int nResPtsX = 0, nResPtsY = 0;

                    try
                    {
                        // Example: 0012_0034.ccg gives X 12 and Y 34, with Y ending at the dot;
                        // 0012_0034_a.ccg takes Y from the text before the second underscore. A
                        // name without an underscore or a dot throws.
                        nResPtsX = int.Parse(fileName.Substring(0, fileName.IndexOf("_")));
                        string second = fileName.Substring(fileName.IndexOf("_") + 1);
                        if (second.Contains("_"))
                        {
                            nResPtsY = int.Parse(second.Substring(0, second.IndexOf("_")));
                        }
                        else
                        {
                            nResPtsY = int.Parse(second.Substring(0, second.IndexOf("."))); // XXXX_YYYY.ccg
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                    // Maps the block numbers to the .ccm that lists this file. A missing key
                    // throws KeyNotFoundException, after breaking into an attached debugger.
                    var ccmTag = GetCCMHeapKey(nResPtsX, nResPtsY);
                    CompactCityModel ccm;

                    if (!dicCcm.TryGetValue(ccmTag, out ccm))
                    {
                        if (Debugger.IsAttached)
                        {
                            Debugger.Break();
                        }
                        throw new KeyNotFoundException(ccmTag);
                    }

                    // The last character of the name picks the list: g for geometry, b for buffer,
                    // t for textures. Only the first entry with the exact original name is
                    // changed; if none matches, nothing is recorded.
                    switch (ext)
                    {
                        case 'g':
                            foreach (var info in ccm.FileList.CompactGeometryFiles)
                            {
                                if (info.name.Equals(fileName))
                                {
                                    info.name = info.name.Replace(".ccg", ".czg");
                                    info.size = lSize;
                                    break;
                                }
                            }
                            break;
                        case 'b':
                            foreach (var info in ccm.FileList.CompactBufferFiles)
                            {
                                if (info.name.Equals(fileName))
                                {
                                    info.name = info.name.Replace(".ccb", ".czb");
                                    info.size = lSize;
                                    break;
                                }
                            }
                            break;
                        case 't':
                            foreach (var info in ccm.FileList.CompactTexturesFiles)
                            {
                                if (info.name.Equals(fileName))
                                {
                                    info.name = info.name.Replace(".cct", ".czt");
                                    info.size = lSize;
                                    break;
                                }
                            }
                            break;
                        default:
                            throw new Exception("Not supported Ver. 2.x file: " + fileName);
                    }
                }
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                throw;
            }
        }

        /// <summary>
        /// Compresses an in-memory stream into strOutFile under the entry name inName; the returned
        /// size is not used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ZipFile_Ver3(bool bUse7ZipForCCF3, Stream inStream, string inName, string strOutFile)
        {
            var lSize = CompressionHelper.Compress(bUse7ZipForCCF3, inStream, inName, strOutFile);
        }

        /// <summary>
        /// Uses the same output naming and skip-if-exists rule as ZipFile_Ver2, so x.cct becomes
        /// x.czt. The owning .ccm is found with GetCCMHeapKey on the file name. A name missing from
        /// the list is appended instead of ignored, and EntryList and its lists are created when
        /// absent. Both .ccg and .ccb go to ZCPList, and .cct goes to ZCTList.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ZipFile_Ver3(bool bUse7ZipForCCF3,
            Dictionary<string, Shared.CCF3.CompactCityModel> dicCcm,
            string inccfFile, string outzcfPath)
        {
            try
            {
                var fileName = Path.GetFileName(inccfFile);
                var strOutFile = fileName;
                strOutFile = strOutFile.Remove(strOutFile.Length - 3, 1);
                strOutFile = outzcfPath + "\\" + strOutFile.Insert(strOutFile.Length - 2, "z");
                long lSize = 0;
                // An existing output is kept and only its length is read, so reruns still update
                // the entries.
                if (!File.Exists(strOutFile))
                {
                    lSize = CompressionHelper.Compress(bUse7ZipForCCF3, inccfFile, strOutFile);
                }
                else
                {
                    lSize = new FileInfo(strOutFile).Length;
                }

                if (dicCcm != null)
                {
                    var ext = inccfFile[inccfFile.Length - 1];
                    var lidx = GetCCMHeapKey(fileName) + ".ccm";
                    // When the block maps to ccm_index and ccm_pc_index.ccm was loaded, the entry
                    // is recorded in that file instead.
                    if (lidx == "ccm_index.ccm" && dicCcm.ContainsKey("ccm_pc_index.ccm"))
                    {
                        lidx = "ccm_pc_index.ccm";
                    }

                    Shared.CCF3.CompactCityModel ccm;
                    if (!dicCcm.TryGetValue(lidx, out ccm))
                    {
                        if (Debugger.IsAttached)
                        {
                            Debugger.Break();
                        }
                        throw new KeyNotFoundException(lidx);
                    }

                    bool bFileFound = false;
                    var name = Path.GetFileName(inccfFile);
                    switch (ext)
                    {
                        case 'b':
                        case 'g':
                            if (ccm.EntryList == null)
                            {
                                ccm.EntryList = new Shared.CCF3.CompactCityModelEntryList();
                            }
                            if (ccm.EntryList.ZCPList == null)
                            {
                                ccm.EntryList.ZCPList = new List<Shared.CCF3.CompactCityModelEntry>();
                            }

                            foreach (var info in ccm.EntryList.ZCPList)
                            {
                                if (info.name.Equals(name))
                                {
                                    info.name = name.Replace(".ccp", ".zcp");
                                    info.size = lSize;
                                    bFileFound = true;
                                    break;
                                }
                            }
                            // A file not yet listed gets a new entry, so the .ccm always lists
                            // every compressed file after this call.
                            if (!bFileFound)
                            {
                                var newInfo = new Shared.CCF3.CompactCityModelEntry();
                                newInfo.name = name.Replace(".ccp", ".zcp");
                                newInfo.size = lSize;
                                ccm.EntryList.ZCPList.Add(newInfo);
                            }
                            break;

                        case 't':
                            if (ccm.EntryList == null)
                            {
                                ccm.EntryList = new Shared.CCF3.CompactCityModelEntryList();
                            }
                            if (ccm.EntryList.ZCTList == null)
                            {
                                ccm.EntryList.ZCTList = new List<Shared.CCF3.CompactCityModelEntry>();
                            }

                            foreach (var info in ccm.EntryList.ZCTList)
                            {
                                if (info.name.Equals(name))
                                {
                                    info.name = name.Replace(".cct", ".czt");
                                    info.size = lSize;
                                    bFileFound = true;
                                    break;
                                }
                            }
                            if (!bFileFound)
                            {
                                var newInfo = new Shared.CCF3.CompactCityModelEntry();
                                newInfo.name = name.Replace(".cct", ".czt");
                                newInfo.size = lSize;
                                ccm.EntryList.ZCTList.Add(newInfo);
                            }
                            break;

                        default:
                            throw new Exception("Not supported Ver. 2.x file: " + strOutFile);
                    }
                }
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                throw;
            }
        }

        /// <summary>
        /// Marked obsolete, and breaks into an attached debugger on entry. Zips a file and its
        /// optional partner (V2) into one &lt;tag&gt;.zcb archive in outzcfPath, replacing any
        /// existing one. It then records that archive's size in ZCPList of the owning .ccm,
        /// clearing cchash on an existing entry or appending a new one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Obsolete]
        private static void ZipCCPFile_Ver3(Dictionary<string, Shared.CCF3.CompactCityModel> dicCcm,
            Pair<string> pairinccfFile, string outzcfPath)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }

            try
            {
                var ccpFile = pairinccfFile.V1;
                var colorFile = pairinccfFile.V2;

                string pairTag = Path.GetFileNameWithoutExtension(ccpFile); // NormalizedSTID_ResPtX_ResPtY
                string strOutFile = pairTag + ".zcb";

                long lSize = 0;
                using (FileStream fsOut = new FileStream(outzcfPath + "\\" + strOutFile, FileMode.Create))
                {
                    using (var zipfile = new Ionic.Zip.ZipFile())
                    {
                        using (FileStream fs = new FileStream(ccpFile, FileMode.Open))
                        {
                            var fileName = Path.GetFileName(ccpFile);
                            zipfile.AddEntry(fileName, fs);

                            FileStream fs2 = null;
                            try
                            {
                                if (colorFile != null)
                                {
                                    fs2 = new FileStream(colorFile, FileMode.Open);
                                    var fileName2 = Path.GetFileName(colorFile);
                                    zipfile.AddEntry(fileName2, fs2);
                                }

                                zipfile.Save(fsOut);
                            }
                            finally
                            {
                                if (fs2 != null)
                                {
                                    fs2.Close();
                                }
                            }
                        }
                    }

                    // Read after Save has written the whole archive to fsOut.
                    lSize = fsOut.Length;
                    fsOut.Position = 0;
                }

                if (dicCcm != null)
                {
                    var lidx = GetCCMHeapKey(pairTag);

                    Shared.CCF3.CompactCityModel ccm;
                    if (!dicCcm.TryGetValue(lidx, out ccm))
                    {
                        if (Debugger.IsAttached)
                        {
                            Debugger.Break();
                        }
                        throw new KeyNotFoundException(lidx);
                    }

                    bool bFileFound = false;
                    if (ccm.EntryList.ZCPList == null)
                    {
                        ccm.EntryList.ZCPList = new List<Shared.CCF3.CompactCityModelEntry>();
                    }
                    foreach (var info in ccm.EntryList.ZCPList)
                    {
                        if (info.name.Equals(strOutFile))
                        {
                            info.size = lSize;
                            info.cchash = null;
                            bFileFound = true;
                            break;
                        }
                    }
                    if (bFileFound == false)
                    {
                        var newInfo = new Shared.CCF3.CompactCityModelEntry();
                        newInfo.name = strOutFile;
                        newInfo.size = lSize;
                        ccm.EntryList.ZCPList.Add(newInfo);
                    }
                }
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                throw;
            }
        }

        /// <summary>
        /// Copies the semantic folder that CCFPathes gives for the input model into the matching
        /// place under the output model: every top-level file, then the files of each direct
        /// subfolder. Both branches of the .ccm.zcm test copy files unchanged, deeper subfolders
        /// are not visited, and an existing target file makes File.Copy throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ZipSemantic(string inccfModelPath, string outzcfModelPath)
        {
            CCFPathes inPathes = new CCFPathes() { ModelPath = inccfModelPath };
            CCFPathes outPathes = new CCFPathes() { ModelPath = outzcfModelPath };

            if (Directory.Exists(inPathes.SemanticPath))
            {
                if (!Directory.Exists(outPathes.SemanticPath))
                {
                    Directory.CreateDirectory(outPathes.SemanticPath);
                }

                // Only one level of subfolders is listed; each is recreated by name under the
                // output semantic folder.
                var semanticDataFolders = Directory.GetDirectories(inPathes.SemanticPath);

                var semanticFiles = Directory.GetFiles(inPathes.SemanticPath);
                foreach (var semanticFile in semanticFiles)
                {
                    if (semanticFile.EndsWith(".ccm.zcm"))
                    {
                        File.Copy(semanticFile, outPathes.SemanticPath + "\\" + Path.GetFileName(semanticFile));
                    }
                    else
                    {
                        File.Copy(semanticFile, outPathes.SemanticPath + "\\" + Path.GetFileName(semanticFile));
                    }
                }

                foreach (string foldeer in semanticDataFolders)
                {
                    string outFolder = Path.Combine(outPathes.SemanticPath, Path.GetFileName(foldeer));
                    if (!Directory.Exists(outFolder))
                    {
                        Directory.CreateDirectory(outFolder);
                    }

                    var contents = Directory.GetFiles(foldeer);
                    foreach (string content in contents)
                    {
                        File.Copy(content, Path.Combine(outFolder, Path.GetFileName(content)));
                    }
                }
            }
        }

        /// <summary>
        /// Walks every file under inPointCloudPath recursively and picks the operation from the
        /// file type. A .las file is compressed with 7-Zip and a key to the same relative path with
        /// .zl_as, and a .zl_as file is extracted. The NAVVIS_PointCloud marker is compressed to
        /// NAVVIS_pointcloud, and the lowercase marker is extracted. Any other file is copied into
        /// the output root, so one method serves both directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ZipOrUnzipPointCloud(string inPointCloudPath, string outPointCloudPath)
        {
            var chunkFiles = Directory.GetFiles(inPointCloudPath, "*", SearchOption.AllDirectories);
            if (!Directory.Exists(outPointCloudPath))
            {
                Directory.CreateDirectory(outPointCloudPath);
            }

            int nFileIdx = 0;
            foreach (var chunk in chunkFiles)
            {
                try
                {
                    var ignore = false;
                    using (FileStream fs = new FileStream(chunk, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        if (Path.GetExtension(chunk) == ".las") // to zip
                        {
                            var outfile = Path.Combine(outPointCloudPath,
                                 Path.ChangeExtension(chunk.Replace(inPointCloudPath, ""), ".zl_as").TrimStart('\\'));
                            var outDir = Path.GetDirectoryName(outfile);
                            if (!Directory.Exists(outDir))
                            {
                                Directory.CreateDirectory(outDir);
                            }

                            var fi1 = new FileInfo(outfile);
                            // A non-empty output is kept, so an interrupted run can resume without
                            // recompressing finished chunks; an empty one is redone.
                            if (!fi1.Exists || fi1.Length == 0)
                            {
                                CompressionHelper.Compress(true, fs, Path.GetFileName(chunk), outfile, OurSecretKeyProvider.getSecretKeyString("xml"));
                            }
                        }
                        else if (Path.GetExtension(chunk) == ".zl_as")
                        {
                            var outfile = Path.Combine(outPointCloudPath,
                                Path.ChangeExtension(chunk.Replace(inPointCloudPath, ""), ".las").TrimStart('\\'));
                            var outDir = Path.GetDirectoryName(outfile);
                            if (!Directory.Exists(outDir))
                            {
                                Directory.CreateDirectory(outDir);
                            }

                            var fi1 = new FileInfo(outfile);
                            if (!fi1.Exists || fi1.Length == 0)
                            {
                                // Extraction targets outPointCloudPath; where entries land inside
                                // it depends on the names stored in the archive.
                                CompressionHelper.Extract(fs, outPointCloudPath, OurSecretKeyProvider.getSecretKeyString("xml"));
                            }
                        }
                        else if (Path.GetFileName(chunk) == "NAVVIS_PointCloud")
                        {
                            // The lowercase name marks the compressed form, which UnzipModel and
                            // the branch below recognize.
                            var outfile = Path.Combine(outPointCloudPath, "NAVVIS_pointcloud");
                            CompressionHelper.Compress(true, fs, Path.GetFileName(chunk), outfile, OurSecretKeyProvider.getSecretKeyString("xml"));
                        }
                        else if (Path.GetFileName(chunk) == "NAVVIS_pointcloud")
                        {
                            var outfile = Path.Combine(outPointCloudPath, "NAVVIS_PointCloud");
                            CompressionHelper.Extract(fs, outPointCloudPath, OurSecretKeyProvider.getSecretKeyString("xml"));
                        }
                        else
                        {
                            ignore = true;
                        }
                    }
                    // Copied after the read stream is closed. Only the file name is kept, so such
                    // files land in the output root whatever subfolder they came from.
                    if (ignore)
                    {
                        File.Copy(chunk, Path.Combine(outPointCloudPath, Path.GetFileName(chunk)));
                    }
                }
                catch (Exception ex)
                {
                    // A failure for one file is appended to log.txt in the current directory and
                    // the loop goes on, so one bad chunk does not stop the rest or raise
                    // OperationFailed.
                    using (FileStream fsg = new FileStream(@"log.txt", FileMode.Append))
                    {
                        StreamWriter wrt = new StreamWriter(fsg);
                        wrt.WriteLine(chunk + ": failed to extract - " + ex.Message);
                        wrt.Dispose();
                    }
                }

                if (this.OperationProgress != null)
                {
                    // Checked before the increment, so the first report is 0% and later reports
                    // follow every 20 files.
                    if (nFileIdx % 20 == 0)
                    {
                        this.OperationProgress.Invoke(this, new EventArgs<float>(100.0f * Convert.ToSingle(nFileIdx) / Convert.ToSingle(chunkFiles.Length)));
                    }
                }
                ++nFileIdx;
            }
        }

        /// <summary>
        /// Panorama counterpart of the point-cloud method, over top-level files only.
        /// NAVVIS_Panorama is compressed to NAVVIS_panorama, NAVVIS_panorama is extracted, and
        /// every other file is copied. There is no per-file catch, so an error ends the call and
        /// propagates to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ZipOrUnzipPanorama(string inPanoramaPath, string outPanoramaPath)
        {
            var files = Directory.GetFiles(inPanoramaPath);
            if (!Directory.Exists(outPanoramaPath))
            {
                Directory.CreateDirectory(outPanoramaPath);
            }

            foreach (var file in files)
            {
                var ignore = false;
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    if (Path.GetFileName(file) == "NAVVIS_Panorama")
                    {
                        var outfile = Path.Combine(outPanoramaPath, "NAVVIS_panorama");
                        CompressionHelper.Compress(true, fs, Path.GetFileName(file), outfile, OurSecretKeyProvider.getSecretKeyString("xml"));
                    }
                    else if (Path.GetFileName(file) == "NAVVIS_panorama")
                    {
                        var outfile = Path.Combine(outPanoramaPath, "NAVVIS_Panorama");
                        CompressionHelper.Extract(fs, outPanoramaPath, OurSecretKeyProvider.getSecretKeyString("xml"));
                    }
                    else
                    {
                        ignore = true;
                    }
                };

                if (ignore)
                {
                    File.Copy(file, Path.Combine(outPanoramaPath, Path.GetFileName(file)));
                }
            }
        }

        /// <summary>
        /// Thread entry form of UnzipModel, with the same object-array layout as ZipModel_async;
        /// the boolean result is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnzipModel_async(object o)
        {
            object[] array = (object[])o;

            this.UnzipModel((string)array[0], (string)array[1]);
        }

        /// <summary>
        /// Rebuilds the plain layout from a .zcf file or from a lowercase point-cloud or panorama
        /// marker. For a .zcf, the file is extracted into strOutPath and the model folder next to
        /// it is expanded file by file. Semantic and landmark data are then copied, and the pc and
        /// Panorama folders converted. It returns true on every path, with success or failure
        /// reported only through events.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UnzipModel(string strZcfFile, string strOutPath)
        {
            try
            {
                // Held separately so the semantic step gets the final output folder.
                var strOutPath2 = strOutPath; // final output

                if (!Directory.Exists(strOutPath))
                {
                    Directory.CreateDirectory(strOutPath);
                }

                var model_name = Path.GetFileName(strZcfFile);

                // Only the lowercase marker names produced by compression are recognized here.
                if (model_name == "NAVVIS_pointcloud") // point cloud only
                {
                    try
                    {
                        this.ZipOrUnzipPointCloud(Path.GetDirectoryName(strZcfFile), strOutPath);
                        this.OperationSucceeded?.Invoke(this, EventArgs.Empty);
                    }
                    catch (Exception ex)
                    {
                        this.OperationFailed?.Invoke(this, new EventArgs<Exception>(ex));

                    }
                    return true;
                }
                else if (model_name == "NAVVIS_panorama") // panorama only
                {
                    try
                    {
                        ZipOrUnzipPanorama(Path.GetDirectoryName(strZcfFile), strOutPath);
                        this.OperationSucceeded?.Invoke(this, EventArgs.Empty);
                    }
                    catch (Exception ex)
                    {
                        this.OperationFailed?.Invoke(this, new EventArgs<Exception>(ex));
                    }
                    return true;
                }

                // Extracts the .zcf itself, which gives back the .ccf feature file in strOutPath.
                this.UnzipFile(strZcfFile, strOutPath);
                var strModelPath = Path.GetDirectoryName(strZcfFile);

                var czfModelFolder = strModelPath + "\\model";
                if (Directory.Exists(czfModelFolder))
                {
                    var strModelFolder = strOutPath + "\\model";
                    Directory.CreateDirectory(strModelFolder);
                    var files = Directory.GetFiles(czfModelFolder);

                    // Here nFileCnt is the running count and nFileIdx the total.
                    int nFileCnt = 0;
                    int nFileIdx = files.Length;
                    foreach (var file in files)
                    {
                        var strOutputFile = strModelFolder + "\\" + Path.GetFileName(file);
                        // chrs is the output name with its third-to-last character set to 'c', the
                        // name the extracted file is expected to have: ccm_index.zcm gives
                        // ccm_index.ccm, and 0012_0034.czg gives 0012_0034.ccg.
                        var chrs = strOutputFile.ToCharArray();
                        chrs[chrs.Length - 3] = 'c';
                        // Names with 'z' in that position are archives and are extracted unless
                        // the expected output exists; everything else is copied, and File.Copy
                        // throws if the target exists.
                        if (file[file.Length - 3] == 'z')
                        {
                            if (!File.Exists(new String(chrs))) // unzip only if dest file not exists
                            {
                                UnzipFile(file, strModelFolder);
                            }
                        }
                        else
                        {
                            File.Copy(file, strOutputFile);
                        }

                        if (this.OperationProgress != null)
                        {
                            if (nFileCnt++ % 20 == 0)
                            {
                                // The post-increment makes the first file report 100*1/total, then
                                // one report every 20 files.
                                this.OperationProgress.Invoke(this, new EventArgs<float>(100.0f * Convert.ToSingle(nFileCnt) / Convert.ToSingle(nFileIdx)));
                            }
                        }
                    }

                    // Semantic and Landmark data are restored only when the model folder exists;
                    // pc and Panorama below are handled either way.
                    UnzipSemantic(strZcfFile, strOutPath2);

                    var semanticPath = strModelPath + "\\Semantic";
                    if (Directory.Exists(semanticPath))
                    {
                        var outSemanticFolder = strOutPath + "\\Semantic\\";
                        if (!Directory.Exists(outSemanticFolder))
                        {
                            Directory.CreateDirectory(outSemanticFolder);
                        }

                        var alnFiles = Directory.GetFiles(strModelPath + "\\Semantic");
                        if (alnFiles != null)
                        {
                            foreach (var alnfile in alnFiles)
                            {
                                File.Copy(alnfile, outSemanticFolder + Path.GetFileName(alnfile));
                            }
                        }
                    }

                    var landmarkPath = strModelPath + "\\Landmark";
                    if (Directory.Exists(landmarkPath))
                    {
                        var outLandmarkFolder = strOutPath + "\\Landmark\\";
                        if (!Directory.Exists(outLandmarkFolder))
                        {
                            Directory.CreateDirectory(outLandmarkFolder);
                        }

                        var landmarkFiles = Directory.GetFiles(strModelPath + "\\Landmark");
                        if (landmarkFiles != null)
                        {
                            foreach (var landmarkFile in landmarkFiles)
                            {
                                File.Copy(landmarkFile, outLandmarkFolder + Path.GetFileName(landmarkFile));
                            }
                        }
                    }
                }

                // pc and Panorama sit beside the .zcf; each file is converted according to its
                // type, so compressed chunks are extracted here.
                var pcPath = strModelPath + "\\pc";
                if (Directory.Exists(pcPath))
                {
                    var outFilePointCloud = strOutPath + "\\pc";
                    this.ZipOrUnzipPointCloud(pcPath, outFilePointCloud);
                }

                var panoPath = strModelPath + "\\Panorama";
                if (Directory.Exists(panoPath))
                {
                    var outPanoramaPath = strOutPath + "\\Panorama";
                    ZipOrUnzipPanorama(panoPath, outPanoramaPath);
                }

                if (this.OperationSucceeded != null)
                {
                    this.OperationSucceeded(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                if (this.OperationFailed != null)
                {
                    this.OperationFailed(this, new EventArgs<Exception>(ex));
                }
            }

            return true;
        }

        /// <summary>
        /// Extracts one archive into outccfPath, breaking into an attached debugger on failure
        /// before rethrowing to the caller's handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnzipFile(string inzcfFile, string outccfPath)
        {
            try
            {
                CompressionHelper.Extract(inzcfFile, outccfPath);
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                throw;
            }
        }

        /// <summary>
        /// Mirror of ZipSemantic, except that the input is the .zcf file path and its directory is
        /// taken as the model path; files are copied unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UnzipSemantic(string inZcfModelPath, string outCcfModelPath)
        {
            CCFPathes inPathes = new CCFPathes() { ModelPath = Path.GetDirectoryName(inZcfModelPath) };
            CCFPathes outPathes = new CCFPathes() { ModelPath = outCcfModelPath };

            if (Directory.Exists(inPathes.SemanticPath))
            {
                if (!Directory.Exists(outPathes.SemanticPath))
                {
                    Directory.CreateDirectory(outPathes.SemanticPath);
                }

                var semanticDataFolders = Directory.GetDirectories(inPathes.SemanticPath);

                var semanticFiles = Directory.GetFiles(inPathes.SemanticPath);
                foreach (string semanticFile in semanticFiles)
                {
                    if (semanticFile.EndsWith(".ccm.zcm"))
                    {
                        File.Copy(semanticFile, outPathes.SemanticPath + "\\" + Path.GetFileName(semanticFile));
                    }
                    else
                    {
                        File.Copy(semanticFile, outPathes.SemanticPath + "\\" + Path.GetFileName(semanticFile));
                    }
                }

                foreach (string folder in semanticDataFolders)
                {
                    string outFolder = Path.Combine(outPathes.SemanticPath, Path.GetFileName(folder));
                    if (!Directory.Exists(outFolder))
                    {
                        Directory.CreateDirectory(outFolder);
                    }

                    var contents = Directory.GetFiles(folder);
                    foreach (string content in contents)
                    {
                        File.Copy(content, Path.Combine(outFolder, Path.GetFileName(content)));
                    }
                }
            }
        }

        /// <summary>
        /// Parses a BlockIdx from the name without extension and maps it to the owning .ccm name
        /// through the integer overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCCMHeapKey(string str)
        {
            var blockIdx = new BlockIdx(Path.GetFileNameWithoutExtension(str));
            return GetCCMHeapKey(blockIdx.X, blockIdx.Y);
        }

        /// <summary>
        /// Asks CCMRasteringHelper which .ccm cell holds the block. Cell (0, 0) is named ccm_index,
        /// and any other cell is "ccm" followed by the string form of its index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCCMHeapKey(int blockX, int blockY)
        {
            var ccmIdx = CCMRasteringHelper.GetCCMIdx(new BlockIdx(blockX, blockY));
            if (ccmIdx.X == 0 && ccmIdx.Y == 0)
            {
                return "ccm_index";
            }
            return "ccm" + ccmIdx;
        }

        /// <summary>
        /// Defaults to 7-Zip for 3.0 output; callers may change the public field before starting a
        /// conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModelZipperUnzipper()
        {
            this._bUse7ZipForCCF3 = true;
        }

        /// <summary>
        /// The compressor flag passed to CompressionHelper for every 3.0 data, .zcm and .zcf file;
        /// the 2.x path always passes false.
        /// </summary>
        public Boolean _bUse7ZipForCCF3;
        /// <summary>
        /// Set by ZipModel to 2.0 or 3.0 depending on which converter it chose.
        /// </summary>
        private float m_bCCFVersion;
        /// <summary>
        /// Carries the exception that stopped an operation.
        /// </summary>
        public event EventHandler<EventArgs<Exception>> OperationFailed;
        /// <summary>
        /// Carries a percentage computed as 100 times processed files over counted files.
        /// </summary>
        public event EventHandler<EventArgs<float>> OperationProgress;
        /// <summary>
        /// Raised when a conversion finishes without an exception reaching its outer handler.
        /// </summary>
        public event EventHandler OperationSucceeded;
    }
}
