/*
 * Holds one output flag, StoreInZip, which stays false unless set.
 */
namespace MELLAZO.DBExport.CCFConverter
{
    public class CCFOutputOptions
    {
        public bool StoreInZip = false;
    }
}
