/*
 * Builds one placed instance of implicit geometry during import by wrapping a domain
 * ImplicitGeometry created in the constructor. The setters only forward to the wrapped object,
 * which decides what they mean. PrepareForDBInsert links the instance to its overlay prototype,
 * and GetWrapped hands out the wrapped object for storing.
 */
using GeoAPI.Geometries;
using log4net;
using MELLAZO.LorvaTo.Domain;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Interfaces;
using MELLAZO.LorvaTo.Interfaces.Import;
using MelnoNo.Shared.Common_Interfaces;
using MELLAZO.LorvaTo.MiscClasses.CSV_Shape;
using MelnoNo.Shared;
using MELLAZO.LorvaTo.Import.GeometryClasses;
using MELLAZO.LorvaTo.Domain.Administration;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    public class GeomImplicitInstance
    {
        # region fields
        /// <summary>
        /// Created once and never replaced; all instance state lives here, not in this class.
        /// </summary>
        protected readonly LorvaTo.Domain.Data.ImplicitGeometry m_Wrapped;
        # endregion

        # region constructors
        public GeomImplicitInstance(InventorySetCommon set, string id, string type, short lod, ImplicitGeometryType implicitType)
        {
            // instantiate class
            this.m_Wrapped = new LorvaTo.Domain.Data.ImplicitGeometry(set, id, type, lod);
            this.m_Wrapped.ImplicitType = implicitType;
        }
        # endregion

        # region behaviour
        // Implicit-geometry: ReferencePoint
        public void SetReferencePoint(double x, double y, double z)
        {
            // Builds a 3D point from the coordinates and replaces any earlier reference point.
            m_Wrapped.ReferencePoint = Tools.Geomtry.GetPoint3D(x, y, z);
        }

        // Implicit-geometry: Transformation
        public void SetTransformation(double[][] t)
        {
            m_Wrapped.SetTransformation(t);
        }

        // Implicit-geometry: Offset
        public void SetOffset(double x, double y, double z)
        {
            m_Wrapped.SetOffset(x, y, z);
        }

        // Implicit-geometry: Scale
        public void SetScale(double x, double y, double z, ImplicitGeometryScaleType type)
        {
            m_Wrapped.SetScale(x, y, z, type);
        }

        // Implicit-geometry: Rotation
        public void SetYawPitchRoll(double yaw, double pitch, double roll)
        {
            m_Wrapped.SetYawPitchRoll(yaw, pitch, roll);
        }


        /// <summary>
        /// Prepares the implicit instance for database insert
        /// </summary>
        public virtual bool PrepareForDBInsert(OverlayPrototype proto)
        {
            // Returns true whenever SetOverlay does not throw.
            m_Wrapped.SetOverlay(proto);
            return true;
        }

        public ImplicitGeometry GetWrapped()
        {
            // Returns the wrapped object itself, so later setter calls still change what the
            // caller holds.
            return m_Wrapped;
        }
        # endregion
    }
}
