/*
 * Holds the import settings for a WMS terrain texture. The Url property carries one or more
 * service addresses separated by semicolons. EncodeUrls splits them, BuildRequestString lists them
 * one per line, and Update and the copy constructor carry Url across copies alongside the base
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MELLAZO.LorvaTo.Domain.Import
{
    [Serializable]
    public class WMSImportParams : ImportParams
    {
        public const string ServiceString = "WMS";
        public const string VERSION = "1.1.1";
        public const string REQUEST = "GetMap";

        public virtual List<string> EncodeUrls()
        {
            List<string> urls = new List<string>();
            // Url must not be null here. For example "a;;b;" splits into "a", "", "b", "" and
            // yields just "a" and "b". Whitespace-only pieces are kept.
            string[] entries = this.Url.Split(new char[] { ';' });
            foreach (string str in entries)
            {
                if (!str.Equals(string.Empty))
                {
                    urls.Add(str);
                }
            }
            return urls;
        }

        /// <summary>
        /// Returns the URLs from EncodeUrls, each followed by the line break AppendLine adds. An
        /// empty or separator-only Url gives an empty string.
        /// </summary>
        public virtual string BuildRequestString(string bb1, string bb2, string bb3, string bb4)
        {
            StringBuilder request = new StringBuilder();
            IList<string> urls = this.EncodeUrls();
            foreach (string url in urls)
            {
                request.AppendLine(url);
            }
            return request.ToString();
        }

        public WMSImportParams(WMSImportParams param) : base(param)
        {
            Update(param);
        }

        public WMSImportParams()
            : base()
        {
            // Every instance built this way is marked as a WMS terrain texture import.
            this.Format = ImportFormat.TerrainTextureWMS;
        }

        public override void Update(ImportParams param)
        {
            // Any other ImportParams subtype, or null, is rejected with an exception before
            // anything is copied.
            if (!(param is WMSImportParams))
            {
                throw new Exception("Invalid type");
            }
            base.Update(param);
            this.Url = (param as WMSImportParams).Url;
        }

        public virtual string Url { get; set; }
        

        public override ImportParams CloneForSerialisation()
        {
            WMSImportParams clone = new WMSImportParams(this);
            return clone;
        }
    }
}
