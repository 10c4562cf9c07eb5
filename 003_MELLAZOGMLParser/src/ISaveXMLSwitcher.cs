/*
 * A single switch that turns saving of XML on or off.
 */
namespace MELLAZO.GMLParser
{
    internal interface ISaveXMLSwitcher
    {
        void SaveXML(bool bSave);
    }
}
