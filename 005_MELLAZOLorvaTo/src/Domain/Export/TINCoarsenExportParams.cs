/*
 * Holds the weights and limits for a TIN coarsening export and hands out preset instances chosen
 * by a TINCoarsenParameterSet value. The presets differ only in ScaleFactor, and the constructor's
 * defaults equal the cost-based preset. Update copies the base export settings and the five
 * numbers from another instance of the same type. CloneForSerialisation makes that copy and adds a
 * serialisation clone of Destination.
 */
using System;

using MELLAZO.LorvaTo;
using MELLAZO.LorvaTo.Domain.Data;

namespace MELLAZO.LorvaTo.Domain.Export {
  /// <summary>
  /// DTO
  /// </summary>
  [Serializable]
  public class TINCoarsenExportParams : ExportParams {
    public static TINCoarsenExportParams GetParam(TINCoarsenParameterSet parameterSet) {
      switch(parameterSet) {
      // No_coarse yields null, so a null result stands for no coarsening at all.
      case TINCoarsenParameterSet.No_coarse: return null;
      case TINCoarsenParameterSet.Default_CostBased: return GetParam_Default_CostBased();
      case TINCoarsenParameterSet.Percent_50: return GetParam_50Percent();
      case TINCoarsenParameterSet.Percent_10: return GetParam_10Percent();
      case TINCoarsenParameterSet.Percent_1: return GetParam_1Percent();

      // Any enum value not listed above throws.
      default: throw new NotImplementedException("Missing case in TINCoarsenExportParams.GetParam");
      }
    }

    public static TINCoarsenExportParams GetParam_Default_CostBased()
    {
      TINCoarsenExportParams param = new TINCoarsenExportParams();
      param.VolumeWeight = 0.5;
      param.BoundaryWeight = 0.5;
      param.ShapeWeight = 1e-10;
      // The cost-based preset uses a ScaleFactor of -1.0. The percent presets instead set it to a
      // fraction, such as 0.5, 0.1 or 0.01.
      param.ScaleFactor = -1.0;
      param.MaxCost = 0.5;
      return param;
    }
    public static TINCoarsenExportParams GetParam_50Percent()
    {
      TINCoarsenExportParams param = new TINCoarsenExportParams();
      param.VolumeWeight = 0.5;
      param.BoundaryWeight = 0.5;
      param.ShapeWeight = 1e-10;
      param.ScaleFactor = 50.0 / 100.0;
      param.MaxCost = 0.5;
      return param;
    }
    public static TINCoarsenExportParams GetParam_10Percent()
    {
      TINCoarsenExportParams param = new TINCoarsenExportParams();
      param.VolumeWeight = 0.5;
      param.BoundaryWeight = 0.5;
      param.ShapeWeight = 1e-10;
      param.ScaleFactor = 10.0 / 100.0;
      param.MaxCost = 0.5;
      return param;
    }
    public static TINCoarsenExportParams GetParam_1Percent()
    {
      TINCoarsenExportParams param = new TINCoarsenExportParams();
      param.VolumeWeight = 0.5;
      param.BoundaryWeight = 0.5;
      param.ShapeWeight = 1e-10;
      param.ScaleFactor = 1.0 / 100.0;
      param.MaxCost = 0.5;
      return param;
    }


    public virtual double VolumeWeight { get; set; }
    public virtual double BoundaryWeight { get; set; }
    public virtual double ShapeWeight { get; set; }
    public virtual double ScaleFactor { get; set; }
    public virtual double MaxCost { get; set; }

    public TINCoarsenExportParams() {
      this.Format = ExportFormat.TINCoarsen;
      this.VolumeWeight = 0.5;
      this.BoundaryWeight = 0.5;
      this.ShapeWeight = 1e-10;
      this.ScaleFactor = -1.0;
      this.MaxCost = 0.5;
    }
    /// <summary>
    /// Skips the parameterless constructor, so the defaults are not applied first. All values come
    /// from Update(copy).
    /// </summary>
    public TINCoarsenExportParams(TINCoarsenExportParams copy) {
      Update(copy);
    }

    #region ExportParams - Methoden
    public override void Update(ExportParams param) {
      // Any other ExportParams type, and null, are rejected with an exception before anything is
      // copied.
      if (!(param is TINCoarsenExportParams))
        throw new Exception("Falscher Typ");

      base.Update(param);
      
      TINCoarsenExportParams coarsenparam = (TINCoarsenExportParams)param;
      this.VolumeWeight = coarsenparam.VolumeWeight;
      this.BoundaryWeight = coarsenparam.BoundaryWeight;
      this.ShapeWeight = coarsenparam.ShapeWeight;
      this.ScaleFactor = coarsenparam.ScaleFactor;
      this.MaxCost = coarsenparam.MaxCost;
    }

    public virtual AbstractSet Destination { get; set; }

    public override ExportParams CloneForSerialisation() {
      // Update does not copy Destination. It is cloned separately here and stays null when the
      // source has none.
      TINCoarsenExportParams clone = new TINCoarsenExportParams(this);      
      if (this.Destination!=null)
        clone.Destination = this.Destination.CloneForSerialisation();
      return clone;
    }
    #endregion
  }
}
