/*
 * Loads an import-parameter object into the dialog's controls and writes the user's choices back
 * into that same object. The constructor fills the TIN coarse combo with the enum names and, when
 * given earlier settings, copies each one into its control. It then syncs the enabled state of the
 * implicit/explicit boxes and selects the matching radio button and combo entry. GetNewParam
 * reverses this, mapping the combo index back to an enum value by its position in Enum.GetValues.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MELLAZO.LorvaTo.Domain.Import;
using System.Globalization;
using MELLAZO.LorvaTo.Domain.Export;

namespace MELLAZO.GMLReading
{
    public partial class GMLReaderConfigurationForm : Form
    {
        /// <summary>
        /// Holds the object passed to the constructor, or null; GetNewParam writes into it rather
        /// than into a copy.
        /// </summary>
        private readonly MelnoNoImportParams _params;
        public GMLReaderConfigurationForm(MelnoNoImportParams restore)
        {
            InitializeComponent();
            // Items follow Enum.GetNames order, which matches Enum.GetValues order, so combo index
            // i stands for the i-th enum value both here and in GetNewParam.
            foreach (var x in Enum.GetNames(typeof(TINCoarsenParameterSet)))
            {
                _comboTINCoarse.Items.Add(x);
            }
            // With no earlier settings, no radio button is checked and the combo has no selection
            // (index -1); GetNewParam then falls back to the first enum value and the new object's
            // default Behavior.
            if (restore != null)
            {
                _checkOptimizeTri.Checked = restore.OptimizeTriangleObjects;
                _cbBuildings.Checked = restore.ImportBuildings;
                _cbTin.Checked = restore.ImportTerrain;
                _cbSemantic.Checked = restore.ImportSemantic;

                _cbTerrainTextures.Checked = restore.ImportTerrainTextures;
                _textAppearanceTheme.Text = restore.AppearanceTheme;
                _cbRepairCPATextures.Checked = restore.RepairCPAGeoReferencedTexture;
                _textChangeRes.Text = restore.ChangeTerrainTextureResolution.ToString(CultureInfo.InvariantCulture);

                _cbMakeCityFurnitureImplicit.Checked = restore.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeCityFurnitureImplicit);
                _cbMakeVegetationObjectImplicit.Checked = restore.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeVegetationObjectImplicit);
                _cbMakeImplicitGeometryExplicit.Checked = restore.IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes.MakeImplicitGeometryExplicit);

                // this will enable/disable the other checkboxes to reflect the implicit nature that results from
                // this setting
                _cbMakeImplicitGeometryExplicit_CheckedChanged(null, null);

                // A Behavior outside these three cases leaves every radio button unchecked, so
                // GetNewParam keeps the stored Behavior unchanged.
                switch (restore.Behavior)
                {
                    case BuildingIDConflictBehavior.WarnAndOverwrite:
                        _rbWarnAndOverwrite.Checked = true;
                        break;
                    case BuildingIDConflictBehavior.WarnAndKeep:
                        _rbWarnAndKeep.Checked = true;
                        break;
                    case BuildingIDConflictBehavior.BreakWithError:
                        _rbBreakWithError.Checked = true;
                        break;
                }

                // Finds the position of CoarseTIN among the enum values, e.g. the third value
                // gives index 2; a value not in the enum falls back to the first entry.
                int index = 0;
                bool found_item = false;
                foreach (var item in Enum.GetValues(typeof(TINCoarsenParameterSet)))
                {
                    if (((TINCoarsenParameterSet)item) == restore.CoarseTIN)
                    {
                        found_item = true;
                        break;
                    }
                    index++;
                }
                _comboTINCoarse.SelectedIndex = found_item ? index : 0;
            }
            _params = restore;
        }

        public MelnoNoImportParams GetNewParam()
        {
            // The caller's object is changed in place, so it sees the new values even if it
            // ignores the return value.
            var rval = _params ?? new MelnoNoImportParams();
            rval.AppearanceTheme = _textAppearanceTheme.Text;
            rval.RepairCPAGeoReferencedTexture = _cbRepairCPATextures.Checked;
            rval.OptimizeTriangleObjects = _checkOptimizeTri.Checked;
            if (_rbWarnAndOverwrite.Checked)
                rval.Behavior = BuildingIDConflictBehavior.WarnAndOverwrite;
            if (_rbWarnAndKeep.Checked)
                rval.Behavior = BuildingIDConflictBehavior.WarnAndKeep;
            if (_rbBreakWithError.Checked)
                rval.Behavior = BuildingIDConflictBehavior.BreakWithError;
            // Index -1 (nothing selected) is read as 0, the first enum value.
            var coarseIndex = _comboTINCoarse.SelectedIndex < 0 ? 0 : _comboTINCoarse.SelectedIndex;
            rval.CoarseTIN = (TINCoarsenParameterSet)Enum.GetValues(typeof(TINCoarsenParameterSet)).GetValue(coarseIndex);
            rval.ImportBuildings = _cbBuildings.Checked;
            rval.ImportTerrain = _cbTin.Checked;
            rval.ImportSemantic = _cbSemantic.Checked;
            rval.ImportTerrainTextures = _cbTerrainTextures.Checked;
            if (!String.IsNullOrEmpty(_textChangeRes.Text))
            {
                // Empty text keeps the existing resolution. Invariant culture matches the ToString
                // in the constructor, so "0.5" reads back the same in any locale; the current culture
                // is tried next. Text that is not a number keeps the existing resolution.
                float res;
                if (Single.TryParse(_textChangeRes.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out res)
                    || Single.TryParse(_textChangeRes.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out res))
                    rval.ChangeTerrainTextureResolution = res;
            }

            // Clears all modes before adding the checked ones, so a mode unchecked in the dialog
            // is removed rather than carried over from earlier settings.
            rval.ResetMakeExplicitTypeType();
            if (_cbMakeCityFurnitureImplicit.Checked)
                rval.AddMakeExplicitType(MelnoNoMakeExplicitImplicitModes.MakeCityFurnitureImplicit);
            if (_cbMakeVegetationObjectImplicit.Checked)
                rval.AddMakeExplicitType(MelnoNoMakeExplicitImplicitModes.MakeVegetationObjectImplicit);
            if (_cbMakeImplicitGeometryExplicit.Checked)
                rval.AddMakeExplicitType(MelnoNoMakeExplicitImplicitModes.MakeImplicitGeometryExplicit);

            return rval;
        }

        /// <summary>
        /// Shared by all three mode checkboxes and called directly by the constructor after
        /// restoring. It makes MakeImplicitGeometryExplicit exclusive with the two implicit modes.
        /// Checking it disables and clears both implicit boxes, and checking either implicit box
        /// disables and clears it. For example, with city furniture checked, the explicit box
        /// becomes disabled and unchecked.
        /// </summary>
        private void _cbMakeImplicitGeometryExplicit_CheckedChanged(object sender, EventArgs e)
        {
            _cbMakeCityFurnitureImplicit.Enabled = !_cbMakeImplicitGeometryExplicit.Checked;
            _cbMakeVegetationObjectImplicit.Enabled = !_cbMakeImplicitGeometryExplicit.Checked;
            // A disabled box is also unchecked, so GetNewParam never adds a mode the user cannot
            // see as active.
            if (!_cbMakeVegetationObjectImplicit.Enabled)
                _cbMakeVegetationObjectImplicit.Checked = false;

            if (!_cbMakeCityFurnitureImplicit.Enabled)
                _cbMakeCityFurnitureImplicit.Checked = false;

            _cbMakeImplicitGeometryExplicit.Enabled = !_cbMakeCityFurnitureImplicit.Checked && !_cbMakeVegetationObjectImplicit.Checked;
            if (!_cbMakeImplicitGeometryExplicit.Enabled)
                _cbMakeImplicitGeometryExplicit.Checked = false;
        }
    }
}
