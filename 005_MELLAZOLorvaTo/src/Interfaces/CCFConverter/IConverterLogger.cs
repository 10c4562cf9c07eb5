/*
 * Declares a minimal sink that receives converter log text.
 */
namespace MELLAZO.LorvaTo.Interfaces.CCFConverter
{
    public interface IConverterLogger
    {
        void Log(string text);
    }
}
