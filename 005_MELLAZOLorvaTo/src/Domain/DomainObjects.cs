/*
 * Lists the entity types that make up each of three database kinds: a common list, a platform list
 * and an owner list. The platform and owner lists begin by copying the common list in their static
 * constructors, so touching either one first runs the common constructor and fills it.
 * AdditionalCreateStatements gives extra SQL strings for each kind: an empty list for the platform
 * and one ALTER TABLE statement for the owner.
 */
using System;
using System.Collections.Generic;

namespace MELLAZO.LorvaTo.Domain
{
	/// <summary>
	/// Beschreibung von DomainObjects.
	/// </summary>
	public static class DomainObjects
	{
		public static class PlatformDB
		{
			/// <summary>
			/// Public mutable field filled once by the static constructor below; anything added to
			/// it later stays in this list only.
			/// </summary>
			public static List<Type> Classes;
			
			static PlatformDB()
			{
				Classes = new List<Type>();
				// Reading CommonDB.Classes here runs CommonDB's static constructor first, so the
				// range is complete. The copy is taken once, so types added to the common list
				// after this point do not appear here.
				Classes.AddRange(DomainObjects.CommonDB.Classes);
				Classes.Add(typeof(Data.BuildingSet));
				Classes.Add(typeof(Data.TerrainSet));
				Classes.Add(typeof(Data.TerrainTextureSet));
				Classes.Add(typeof(Data.MetadataSet));
				Classes.Add(typeof(Data.InventorySet));
				Classes.Add(typeof(Data.SetHistoryEntry));
				Classes.Add(typeof(Administration.MailServer));
				Classes.Add(typeof(Administration.ModelOwner));
				Classes.Add(typeof(Administration.Operator));
				Classes.Add(typeof(Export.ColorMapping));
				Classes.Add(typeof(Export.ColorScheme));
				Classes.Add(typeof(Data.Material));
				Classes.Add(typeof(Export.ExportParams));
				Classes.Add(typeof(Export.CCFExportParams));
				Classes.Add(typeof(Export.MelnoNoExportParams));
				Classes.Add(typeof(Export.PDFExportParams));
				Classes.Add(typeof(Export.AnotherSetExportParams));
				Classes.Add(typeof(Export.TINCoarsenExportParams));
				Classes.Add(typeof(Export.Export));
				Classes.Add(typeof(Export.StreamingModel));
				Classes.Add(typeof(Import.Import));
				Classes.Add(typeof(Import.ImportParams));
				Classes.Add(typeof(Import.MelnoNoImportParams));
				Classes.Add(typeof(Import.TerrainImportParams));
				Classes.Add(typeof(Import.TerrainTextureImportParams));
				Classes.Add(typeof(Import.BuildingImportParams));
				Classes.Add(typeof(Import.WMSImportParams));
				Classes.Add(typeof(Import.SemanticImportParams));
				Classes.Add(typeof(Import.CityAdditionalImportParams));
				Classes.Add(typeof(Import.InventoryImportParams));
				Classes.Add(typeof(Import.SourceFile));
				Classes.Add(typeof(Administration.Message));
				Classes.Add(typeof(Administration.MessageAttachment));
				Classes.Add(typeof(Selection.Selection));
				Classes.Add(typeof(Selection.IDListSelection));
				Classes.Add(typeof(Selection.LODSelection));
				Classes.Add(typeof(Selection.RegionSelection));
				Classes.Add(typeof(Selection.SelectAllSelection));
				Classes.Add(typeof(Selection.MetadataSelection));
				Classes.Add(typeof(Administration.ModelOwnerVolumeInfo));
			}
			
			/// <summary>
			/// Builds a new empty list on each call, so a caller can add to it without affecting
			/// other callers.
			/// </summary>
			public static List<string> AdditionalCreateStatements()
			{
				List<string> ret = new List<string>();
				return ret;
			}
		}
		
		public static class CommonDB
		{
			/// <summary>
			/// Base list for both other kinds; each of them copies it rather than referencing it.
			/// </summary>
			public static List<Type> Classes;
			
			static CommonDB()
			{
				Classes = new List<Type>();
				Classes.Add(typeof(MAPVersion));
				Classes.Add(typeof(Data.AbstractSet));
				Classes.Add(typeof(Data.BuildingSetCommon));
				Classes.Add(typeof(Data.TerrainSetCommon));
				Classes.Add(typeof(Data.TerrainTextureSetCommon));
				Classes.Add(typeof(Data.MetadataSetCommon));
				Classes.Add(typeof(Data.InventorySetCommon));
			}
		}
		
		public static class OwnerDB
		{
			public static List<Type> Classes;

			static OwnerDB()
			{
				Classes = new List<Type>();
				// Same copy step as the platform list, so both kinds start with the same common
				// types, followed here by the owner-side entity types.
				Classes.AddRange(DomainObjects.CommonDB.Classes);
				Classes.Add(typeof(Data.Material));
				Classes.Add(typeof(Data.File));
				Classes.Add(typeof(Data.FileDoublet));
				Classes.Add(typeof(Data.Semantic));
				Classes.Add(typeof(Data.Building));
				Classes.Add(typeof(Data.Surface));
				Classes.Add(typeof(Data.TinChunk));
				Classes.Add(typeof(Data.TerrainTexture));
				Classes.Add(typeof(Data.Texture));
				Classes.Add(typeof(Data.SemanticAttribute));
                Classes.Add(typeof(Data.SemanticMetadata));
				Classes.Add(typeof(SetOperation.Maintenance));
				Classes.Add(typeof(Data.OverlayPrototype));
				Classes.Add(typeof(Data.ImplicitGeometry));
			}
			
			public static List<string> AdditionalCreateStatements()
			{
				List<string> ret = new List<string>();
                // In PostgreSQL, EXTERNAL storage keeps large values of the semantic.source column
                // out of line and uncompressed.
                string SemanticExtendedStorage = "ALTER TABLE semantic ALTER COLUMN source SET STORAGE EXTERNAL;";
                ret.Add(SemanticExtendedStorage);
				return ret;
			}
		}
	}
}
