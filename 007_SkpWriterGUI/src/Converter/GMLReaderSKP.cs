/*
 * Adapts the GML reader so that each parsed chunk of city objects is converted into data groups
 * and TIN terrain, which are handed to the data receiver together with any conversion warnings.
 * When more than one appearance theme is found, a dialog lets the user choose which one later
 * chunks use.
 */
using MELLAZO.GMLParser;
using MELLAZO.GMLReading;
using static MELLAZO.GMLReading.MelnoNo2DBGeom;
using MELLAZO.LorvaTo.Domain.Import;
using System;
using System.Collections.Generic;
using System.Threading;

namespace SkpWriterGUI.Converter
{
    class GMLReaderSKP : GMLReader
    {
        public GMLReaderSKP(MelnoNoImportParams gmlImportParams)
            : base(gmlImportParams)
        { }
        public GMLReaderSKP(MelnoNoImportParams gmlImportParams, bool bSAVE_ALL_GML_MODE)
            : base(gmlImportParams, bSAVE_ALL_GML_MODE)
        { }

        // overridden...
        public override void OnCityObjectMemberChunkParsed(CityModel model, List<CityObjectMember> chunks)
        {
            // Don't create geometry anymore when just saving GML-File (m_bSAVE_ALL_GML_MODE)
            if (SAVE_ALL_GML_MODE == true)
                return;


            try
            {
                MelnoNoImportOptions options = new MelnoNoImportOptions();
                options.MakeExplicitMode = MELLAZO.LorvaTo.Domain.Import.MelnoNoMakeExplicitImplicitModes.StrictlyPolygonSet;
                if (!string.IsNullOrEmpty(gmlImportParams.AppearanceTheme))
                {
                    options.sTheme = gmlImportParams.AppearanceTheme;
                }

                // A new converter is built for each chunk with the theme current at that moment,
                // so a theme chosen in OnAppearanceThemeParsed applies to the chunks parsed after
                // it.
                MelnoNo2DBGeomSKP cg2DB = new MelnoNo2DBGeomSKP(DBDataSourceParams, m_DataReceiver, options, model, 3);

                cg2DB.AddCityObjects(chunks);

                // Runs after the chunk is added; the warnings, AllData and AllTIN are read only
                // after this call.
                cg2DB.PrepareInputSourceData();

                // show warnings if any
                if (cg2DB.m_Warnings.Count > 0)
                {
                    foreach (MelnoNo.Shared.Warning warning in cg2DB.m_Warnings)
                    {
                        m_DataReceiver.OnWarningOccured(warning);
                    }
                }

                // Null or empty results are not forwarded, so the receiver is never called with an
                // empty group or TIN list.
                if(cg2DB.AllData != null && cg2DB.AllData.Count > 0)
                {
                    m_DataReceiver.OnNewGroup(cg2DB.AllData);
                }

                if (cg2DB.AllTIN != null && cg2DB.AllTIN.Count > 0)
                {
                    m_DataReceiver.OnAddTIN(cg2DB.AllTIN);
                }
            }
            catch (ThreadAbortException)
            {
                // On abort the import is cancelled and the chunk list is emptied; the runtime
                // raises the abort again when this catch ends.
                CancelImport();
                chunks.Clear();
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected override void OnAppearanceThemeParsed(List<string> themes)
        {
            // With zero or one theme no dialog is shown and AppearanceTheme is left unchanged.
            if (themes.Count > 1)
            {
                ThemeSelect f = new ThemeSelect(themes);
                // ShowDialog blocks the parsing thread until the dialog is closed; its choice then
                // replaces the theme in the shared import parameters.
                f.ShowDialog();
                gmlImportParams.AppearanceTheme = f.SelectedTheme;
            }
        }
    }
}
