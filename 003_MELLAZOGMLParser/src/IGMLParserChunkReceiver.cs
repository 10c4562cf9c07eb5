/*
 * Receives parsed city object members and appearances in chunks, plus the finished model, and sets
 * chunk sizes and flags that steer the parser.
 */
using System.Collections.Generic;

namespace MELLAZO.GMLParser
{
    public interface IGMLParserChunkReceiver
    {
        int CityObjectMemberChunkSize { get; }

        int AppearanceChunkSize { get; }

        bool FlushOnReliefFeature { get; }

        bool OnlyParseSurfaceDataMemberWithTerrainTexture { get; }

        void OnCityObjectMemberChunkParsed(CityModel model, List<CityObjectMember> chunks);

        void OnAppearanceChunkParsed(AppearanceMember chunks);

        void OnModelReady(CityModel model);
    }
}
