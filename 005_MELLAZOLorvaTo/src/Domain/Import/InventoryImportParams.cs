/*
 * Carries the settings for reading inventory data: which columns hold an object's ID, prototype
 * type, reference point, scale and rotation, plus fixed offsets, scale factors, a rotation factor
 * and fixed rotation values. The parameterless constructor sets Format to Inventory and gives
 * every column index -1, every offset and fixed rotation 0, and every factor 1. The copy
 * constructor runs that constructor first, then Update(InventoryImportParams) overwrites the
 * shared base values and each property declared here with the source's. CloneForSerialisation uses
 * the copy constructor to return a separate object.
 */
using System;

namespace MELLAZO.LorvaTo.Domain.Import
{
    /// <summary>
    /// Params to import inventory data
    /// </summary>
    [Serializable]
    public class InventoryImportParams : ImportParams
    {
        public InventoryImportParams()
            : base()
        {
            this.Format = ImportFormat.Inventory;

            this.IDPrefix = "Object_";
            this.IDColumnIdx = -1;

            this.PrototypePrefix = "General3DMarker";
            this.PrototypeTypeIdx = -1;

            // C# assignment yields the assigned value, so one statement gives all three indexes
            // -1; the next two lines use the same chaining for offsets, scale indexes and scale
            // factors.
            this.ReferencePointXColumnIdx = this.ReferencePointYColumnIdx = this.ReferencePointZColumnIdx = -1;
            this.OffsetX = this.OffsetY = this.OffsetZ = 0;
            this.ScaleXColumnIdx = this.ScaleYColumnIdx = this.ScaleZColumnIdx = -1;
            this.ScaleXFactor = this.ScaleYFactor = this.ScaleZFactor = 1;
            this.ScaleType = Data.ImplicitGeometryScaleType.None;

            // Rotation starts with factor 1, no rotation column indexes set (-1), and 0 for each
            // fixed yaw, pitch and roll value.
            this.RotateFactor = 1;
            this.RotateYawIdx = this.RotatePitchIdx = this.RotateRollIdx = -1;
            this.RotateYawFix = this.RotatePitchFix = this.RotateRollFix = 0;
        }

        /// <summary>
        /// The parameter's static type selects the Update(InventoryImportParams) overload, so every
        /// property is copied, not just the base-class ones.
        /// </summary>
        public InventoryImportParams(InventoryImportParams param)
            : this()
        {
            this.Update(param);
        }

        /// <summary>
        /// This overload takes InventoryImportParams and does not override Update(ImportParams);
        /// it calls base.Update, so the base-class values are copied too. A caller that holds the
        /// object as ImportParams reaches the base Update instead.
        /// </summary>
        public virtual void Update(InventoryImportParams param)
        {
            // Base values are copied first; the lines below then copy all 25 properties declared
            // in this class, one by one. A new property added here must also get a line in this
            // method, or copies and clones will keep its default.
            base.Update(param);
            // InputFile is never set by the constructor, so it is null until assigned or copied
            // from a source that has one.
            this.InputFile = param.InputFile;
            this.IDPrefix = param.IDPrefix;
            this.IDColumnIdx = param.IDColumnIdx;
            this.PrototypePrefix = param.PrototypePrefix;
            this.PrototypeTypeIdx = param.PrototypeTypeIdx;
            this.ReferencePointXColumnIdx = param.ReferencePointXColumnIdx;
            this.ReferencePointYColumnIdx = param.ReferencePointYColumnIdx;
            this.ReferencePointZColumnIdx = param.ReferencePointZColumnIdx;
            this.OffsetX = param.OffsetX;
            this.OffsetY = param.OffsetY;
            this.OffsetZ = param.OffsetZ;
            this.ScaleXColumnIdx = param.ScaleXColumnIdx;
            this.ScaleYColumnIdx = param.ScaleYColumnIdx;
            this.ScaleZColumnIdx = param.ScaleZColumnIdx;
            this.ScaleXFactor = param.ScaleXFactor;
            this.ScaleYFactor = param.ScaleYFactor;
            this.ScaleZFactor = param.ScaleZFactor;
            this.ScaleType = param.ScaleType;
            this.RotateFactor = param.RotateFactor;
            this.RotateYawIdx = param.RotateYawIdx;
            this.RotatePitchIdx = param.RotatePitchIdx;
            this.RotateRollIdx = param.RotateRollIdx;
            this.RotateYawFix = param.RotateYawFix;
            this.RotatePitchFix = param.RotatePitchFix;
            this.RotateRollFix = param.RotateRollFix;
        }

        /// <summary>
        /// The constructors leave this null; only a setter or Update fills it.
        /// </summary>
        public virtual string InputFile { get; set; }
        public virtual string IDPrefix { get; set; }
        public virtual int IDColumnIdx { get; set; }
        public virtual string PrototypePrefix { get; set; }
        public virtual int PrototypeTypeIdx { get; set; }
        public virtual int ReferencePointXColumnIdx { get; set; }
        public virtual int ReferencePointYColumnIdx { get; set; }
        public virtual int ReferencePointZColumnIdx { get; set; }
        public virtual double OffsetX { get; set; }
        public virtual double OffsetY { get; set; }
        public virtual double OffsetZ { get; set; }
        public virtual int ScaleXColumnIdx { get; set; }
        public virtual int ScaleYColumnIdx { get; set; }
        public virtual int ScaleZColumnIdx { get; set; }
        public virtual double ScaleXFactor { get; set; }
        public virtual double ScaleYFactor { get; set; }
        public virtual double ScaleZFactor { get; set; }
        public virtual Data.ImplicitGeometryScaleType ScaleType { get; set; }
        public virtual double RotateFactor { get; set; }
        public virtual int RotateYawIdx { get; set; }
        public virtual int RotatePitchIdx { get; set; }
        public virtual int RotateRollIdx { get; set; }
        public virtual double RotateYawFix { get; set; }
        public virtual double RotatePitchFix { get; set; }
        public virtual double RotateRollFix { get; set; }

        /// <summary>
        /// Strings and numbers are immutable or value types, so the clone shares no mutable state
        /// with this object.
        /// </summary>
        public override ImportParams CloneForSerialisation()
        {
            InventoryImportParams result = new InventoryImportParams(this);

            return result;
        }
    }
}
