/*
 * Exposes pre-parse results: whether the model is textured, appearance theme lists and SRS names.
 */
using System.Collections.Generic;

namespace MELLAZO.GMLParser
{
    public interface IPreParseResultProvider
    {
        bool bIsModelTextured { get;}

        List<string> AppearanceThemesWithNoTheme { get; }
        List<string> AppearanceThemesWithoutNoTheme { get; }

        List<string> SrsNames { get;}
    }
}
