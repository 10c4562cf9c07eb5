/*
 * Plain field bag of export options; AddOns is null until a caller assigns a list.
 */
using System.Collections.Generic;

namespace MELLAZO.DBExport.CCFConverter
{
    public class CCFDerivatOptions
    {
        public string UUID, OriginalFileName, CityModelName, CityModelDescription;
        public bool Encrypt;
        public List<string> AddOns;
    } // class CCFDerivatOptions
}
