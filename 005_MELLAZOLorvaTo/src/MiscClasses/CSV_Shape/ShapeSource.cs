/*
 * Exposes a shapefile as a point source for previews. The ShapeFile is opened lazily by the first
 * call that needs it and then reused, so every accessor calls GetShape first and callers need not
 * call Load. Columns and preview rows are converted to strings, and each preview row ends with the
 * file's geometry type.
 */
namespace MELLAZO.LorvaTo.MiscClasses.CSV_Shape
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using MapTools.ShapeLib;

    using MelnoNo.Shared.Common_Classes;

    /// <summary>
    /// Provides a one-way stream of values.
    /// </summary>
    public class ShapeSource : IPointSource
    {
        /// <summary>
        /// Created once by GetShape from InputFile; changing InputFile later does not reopen it.
        /// </summary>
        protected ShapeFile m_ShapeFile;

        public string InputFile { get; set; }

        /// <summary>
        /// Progress value returned by GetCurrentProcess; only this class or a subclass can change
        /// it.
        /// </summary>
        public int Current { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeSource"/> class.
        /// </summary>
        /// <param name="strInputFile"></param>
        public ShapeSource(string strInputFile)
        {
            this.InputFile = strInputFile;
        }

        public ShapeFile GetShape()
        {
            if (this.m_ShapeFile == null)
            {
                string path = Path.GetDirectoryName(InputFile);
                string file = Path.GetFileName(InputFile);
                this.m_ShapeFile = new ShapeFile(InputFile);
            }
            return this.m_ShapeFile;
        }

        public void Load()
        {
            GetShape();
        }

        public int GetFieldCount()
        {
            GetShape();
            return this.m_ShapeFile.FieldCount;
        }

        public int GetRecordCount()
        {
            GetShape();
            return this.m_ShapeFile.RecordCount;
        }

        public System.Collections.Generic.IEnumerable<Pair<string>> GetAllColumns()
        {
            GetShape();
            // Each (name, field type) pair becomes a string pair holding the type's enum name.
            List<Pair<string, DBFFieldType>> columns = m_ShapeFile.GetAllColumns();
            List<Pair<string>> result = new List<Pair<string>>(columns.Count);
            foreach (Pair<string, DBFFieldType> column in columns)
            {
                result.Add(new Pair<string>(column.value1, column.value2.ToString()));
            }
            return result;
        }

        public bool CanPreview()
        {
            return true;
        }

        public List<List<string>> GetPreviewData(int previewCount)
        {
            GetShape();
            List<List<string>> list = new List<List<string>>();

            // Rows stop at the smaller of previewCount and the record count; a previewCount of
            // zero or less gives an empty list.
            for(int i = 0; i < previewCount && i < GetRecordCount(); ++i)
            {
                List<string> current = new List<string>();
                for (int j = 0; j < this.m_ShapeFile.FieldCount; ++j)
                {
                    String value = m_ShapeFile.GetValue(i, j).ToString();
                    current.Add(value);
                }
                // The geometry type is added as an extra last column, so each row has FieldCount +
                // 1 entries.
                current.Add(GetGeometryType());
                list.Add(current);
            }

            return list;
        }
        
        /// <summary>
        /// Each item returned from this is Point, PolyLine or Polygon
        /// </summary>
        /// <returns></returns>
        public string GetGeometryType()
        {
            GetShape();
            return m_ShapeFile.GetShapeLibShapeType().ToString();
        }

        /// <summary>
        /// Should return the current line number read or any other generic step
        /// value which describes the progress of the reader.
        /// </summary>
        /// <returns></returns>
        public int GetCurrentProcess()
        {
            return this.Current;
        }
    }
}
