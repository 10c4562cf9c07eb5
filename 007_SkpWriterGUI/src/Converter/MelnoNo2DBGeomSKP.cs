using MELLAZO.GMLParser;
using MELLAZO.GMLReading;
using MELLAZO.LorvaTo.Interfaces.Import;

namespace SkpWriterGUI.Converter
{
    /// <summary>
    /// Turns city objects into geometry groups for the SketchUp writer, as MelnoNo2DBGeom does.
    /// </summary>
    class MelnoNo2DBGeomSKP : MelnoNo2DBGeom
    {
        public MelnoNo2DBGeomSKP(DBDataSourceParams param, IImplicitGeometryPool implicitGeomHandler,
            MelnoNoImportOptions options, CityModel model, int maxlod)
            : base(param, implicitGeomHandler, options, model, maxlod)
        { }
    }
}
