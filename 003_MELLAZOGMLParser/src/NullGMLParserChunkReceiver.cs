/*
 * A chunk receiver that ignores every chunk and the finished model, so parsing can run without a
 * consumer.
 */
using System.Collections.Generic;

namespace MELLAZO.GMLParser
{
    public class NullGMLParserChunkReceiver : IGMLParserChunkReceiver
    {
        #region IGMLParserChunkReceiver Members
        public int CityObjectMemberChunkSize
        {
            // Both chunk sizes are 50. Relief features force a flush, and surface data members are
            // parsed whether or not they carry a terrain texture.
            get { return 50; }
        }

        public int AppearanceChunkSize
        {
            get { return 50; }
        }

        public bool FlushOnReliefFeature
        {
            get { return true; }
        }

        public bool OnlyParseSurfaceDataMemberWithTerrainTexture
        {
            get { return false; }
        }

        public void OnCityObjectMemberChunkParsed(CityModel model, List<CityObjectMember> chunks)
        {
        }

        public void OnAppearanceChunkParsed(AppearanceMember chunks)
        {
        }

        public void OnModelReady(CityModel model)
        {
        }
        #endregion
    }
}
