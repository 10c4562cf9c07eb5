/*
 * A converter that takes derivation and output options, a data source, a state receiver and a
 * logger in BeginConversion. Convert takes no arguments, and OnEndConversion signals the end.
 */
using System;
using MELLAZO.LorvaTo.Domain.Import;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Interfaces.CCFConverter
{
    public interface ICCFConverter
    {
        void BeginConversion(DBExport.CCFConverter.CCFDerivatOptions derivatOptions, DBExport.CCFConverter.CCFOutputOptions outputOptions,
            ICCFConverterDataSource converterDataSource, IConversionStateReceiver conversionStateReceiver, IConverterLogger converterLogger);

        event MelnoNo.Shared.Common_Interfaces.Delegates.SimpleVoid OnEndConversion;

        void Convert();
    }
}
