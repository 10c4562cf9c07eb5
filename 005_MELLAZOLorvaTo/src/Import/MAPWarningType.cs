#pragma warning disable 1591

namespace MELLAZO.LorvaTo.Import
{
    public enum MAPWarningType
    {
        #region File system
        /// <summary>
        /// Codes here are 1, then 311 and 312 among the 300s used by other regions.
        /// </summary>
        no_spatial_referencing_system = 1,
        no_worldfile = 311,
        mulitple_spatial_referencing_system = 312,
        #endregion

        #region GeomUtils
        /// <summary>
        /// The 100s hold geometry checks 102 to 104, texture 105 and geometry 106 to 117; 100 and
        /// 101 are unused.
        /// </summary>
        useless_geometrie1 = 102,
        double_vertices1 = 103,
        double_vertices2 = 104,
        #endregion

        #region GeomTexture
        same_texture_but_different_filename = 105,
        #endregion

        #region Geometrie
        building_empty = 106,
        building_dropped_kept_original = 107,
        building_dropped_took_new = 108,
        geometrie_min_coordinate_null = 109,
        no_building_id = 110,
        double_semantic_attribute = 111,
        building_dropped_semantic_dropped = 112,
        geometry_coordinate_wrong = 113,
        tingeometry_coordinate_wrong = 114,
        implicit_dropped_kept_original = 115,
        implicit_dropped_took_new = 116,
        geometrie_srid_dont_match = 117,
        #endregion

        #region Triangulierung
        ring_not_closed1 = 201,
        ring_not_closed2 = 202,
        texturecoord_mismatch = 203,
        degenerated_ring1 = 204,
        interior_degenerated = 205,
        interior_degenerated_all = 206,
        triangulation_failed = 207,
        #endregion 

        #region Allgemeines
        /// <summary>
        /// Codes 208 and 209 sit between triangulation (201 to 207) and semantic import (210 to
        /// 213).
        /// </summary>
        general_data_importer = 208,
        DEPRECATED_MOVED_double_semantic_attribute = 209,
        #endregion

        #region Semantik-Import
        /// <summary>
        /// integer numbers can not be parsed
        /// </summary>
        semantic_invalid_int = 210,

        /// <summary>
        /// double numbers can not be parsed
        /// </summary>
        semantic_invalid_double = 211,

        /// <summary>
        /// date times can't be parsed
        /// </summary>
        semantic_invalid_date = 212,

        /// <summary>
        /// No or invalid reference point specified for spatial information.
        /// </summary>
        semantic_invalid_metadatarefpoint = 213,
        #endregion

        #region Texture Warnings
        /// <summary>
        /// Texture codes are 301 to 303 and 316, while 304 to 315 belong to other regions, so 317
        /// is the next free code in this band.
        /// </summary>
        texturefile_not_found = 301,
        texturedirectory_not_found = 302,
        texture_loading_failed = 303,
        texturefile_format_unknown = 316,
        #endregion

        #region AppearanceTheme
        appearance_theme1 = 304,
        appearance_theme2 = 305,
        appearance_theme3 = 306,
        #endregion

        #region WMS 
        wms_error = 307,
        #endregion

        #region Xml-Schema
        surface_double_id = 308,
        #endregion

        #region Dropped objects
        building_dropped_no_geometry = 309,
        semantic_dropped_too_big = 310,
        semantic_dropped_lod_exists = 313,
        #endregion

        #region 3DS
        _3ds_32bit_indices_not_supported = 314,
        #endregion

        #region GML2 crap...
        double_semantic_attribute2 = 315,
        #endregion

        #region Corrupt data
        CorruptData_IB_NO_INDICES = 400,
        CorruptData_IB_INVALID_INDEX = 401,
        CorruptData_3DS = 402,
        CorruptData_TEXTURECOORD_I_MISMATCH2 = 403,
        CorruptData_TEXTURECOORD_MISMATCH2 = 404,
        CorruptData_NORMAL_MISMATCH3 = 405,
        CorruptData_TEXTURECOORDS_NOTEXTURE = 406,
        CorruptData_TEXTURECOORD_MISMATCH1 = 407,
        CorruptData_TEXTURECOORD_I_MISMATCH1 = 408,
        VertexbufferCrap = 409,
        #endregion

        #region Development
        /// <summary>
        /// Development codes skip 509 and 510.
        /// </summary>
        dev_NO_ID = 501,
        dev_NO_TYPE = 502,
        dev_NO_EXTERIOR1 = 503,
        dev_NO_EXTERIOR2 = 504,
        dev_NORMAL_MISMATCH1 = 505,
        dev_NORMAL_MISMATCH2 = 506,
        dev_NO_INTERIOR1 = 507,
        dev_NO_INTERIOR2 = 508,
        dev_IB_AND_INTERIOR = 511,
        dev_EXCEPTION_IN_TEXTUREPROVIDER = 512,
        dev_Zip_semantic = 513,
        dev_EXCEPTION_IN_WORLDFILE = 514,
        #endregion

        #region MelnoNo import
        MELNONO_SRSDIMENSION_GUESSED = 601,
        MELNONO_SRSNAME_MORETHANONE = 602,
        MELNONO_APPEARANCETHEMES_MORETHANONE = 603,
        MELNONO_APPEARANCETHEMES_WRONGTHEMEGIVEN = 604,
        MELNONO_APPEARANCETHEMES_NOMATCH = 605,
        #endregion
    }
}

#pragma warning restore 1591
