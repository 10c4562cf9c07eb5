/*
 * Represents a model location as a URL with a trailing ".ccf" or AuthClient.FILE_ENDING removed,
 * where a null or empty URL stands for the main model. Instances are compared and hashed by that
 * normalized URL only, so the display Name plays no part. The static MainURL holds the current
 * main-model instance and is replaced by each GetInstance call that passes an empty URL.
 */
using System;
using Shared.Auth;

namespace Shared.CCF3
{
    public class ModelUrl
    {
        public static ModelUrl MainURL;
        private readonly string _url;
        private readonly int _iHashCode;

        static ModelUrl()
        {
            MainURL = GetInstance(null, null);
        }

        public static ModelUrl GetInstance(string url)
        {
            // Returns the existing main instance unchanged, unlike the two-argument overload,
            // which replaces it.
            if (string.IsNullOrEmpty(url))
                return MainURL;
            return GetInstance(url, null);
        }

        public static ModelUrl GetInstance(string url, string name)
        {
            if (string.IsNullOrEmpty(url))
            {
                // Replaces the shared MainURL, so a name passed here becomes the main model's name
                // for all later callers.
                MainURL = new ModelUrl(null) {Name = name};
                return MainURL;
            }
            return new ModelUrl(url) {Name = name};
        }

        public static bool operator ==(ModelUrl url1, ModelUrl url2)
        {
            if ((object) url1 != null && (object) url2 != null)
                return url1._url == url2._url;
            return (object) url2 == null && (object) url1 == null;
        }

        public static bool operator !=(ModelUrl url1, ModelUrl url2)
        {
            return !(url1 == url2);
        }

        public static bool MatchesFilter(string filter, ModelUrl url)
        {
            // An empty filter selects only the main model. Any other filter must equal the
            // normalized URL exactly, so a filter ending in ".ccf" never matches.
            if (string.IsNullOrEmpty(filter))
                return url.Url == null;
            return filter.Equals(url.Url);
        }

        private ModelUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                this._url = null;
            }
            else
            {
                this._url = url;
                // Matching is case-insensitive for ".ccf", so "a.CCF" becomes "a".
                if (this._url.ToLower().EndsWith(".ccf"))
                    this._url = this._url.Substring(0, this._url.Length - ".ccf".Length);
                else if (this._url.ToLower().EndsWith(AuthClient.FILE_ENDING))
                    this._url = this._url.Substring(0, this._url.Length - AuthClient.FILE_ENDING.Length);
            }
            // Cached here because _url is readonly. The main model hashes like an empty string,
            // which matches Equals treating "" as the main model.
            this._iHashCode = GetHashCode(this._url);
        }

        private static int GetHashCode(string url)
        {
            if (url == null)
                return "".GetHashCode();
            return url.GetHashCode();
        }

        public string Url
        {
            get
            {
                return this._url;
            }
        }

        public string Name { get; set; }

        public override string ToString()
        {
            if (this.Name != null)
                return this.Name;
            if (string.IsNullOrEmpty(this._url))
                return "Main model";
            return this._url;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ModelUrl modelUrl))
            {
                // A plain string is compared without suffix stripping, with empty mapped to null
                // so that "" equals the main model.
                if (obj is string)
                    return ((string.IsNullOrEmpty(obj.ToString()) ? null : obj.ToString()) == this._url);
                return false;
            }
            return modelUrl._url == this._url;
        }

        public override int GetHashCode()
        {
            return this._iHashCode;
        }
    }
}
