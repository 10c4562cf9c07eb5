using System;
using System.Collections.Generic;

namespace MELLAZO.LorvaTo.Domain.Import
{
	/// <summary>
	/// Import params class to import a MelnoNo model.
	/// </summary>
	[Serializable]
	public class MelnoNoImportParams : ImportParams
	{
		/// <summary>
		/// Constructor which sets the default values.
		/// </summary>
		public MelnoNoImportParams()
		{
			// Defaults import everything with no coarsening and no MakeExplicit types.
			Format = ImportFormat.MelnoNo;
			Behavior = BuildingIDConflictBehavior.WarnAndOverwrite;
			SourceFiles = new List<SourceFile>();
			ImportBuildings = true;
			ImportTerrain = true;
			ImportSemantic = true;
			ImportTerrainTextures = true;
			ChangeTerrainTextureResolution = 0.0f;
			CoarseTIN = MELLAZO.LorvaTo.Domain.Export.TINCoarsenParameterSet.No_coarse;
			MakeExplicitMode = MelnoNoMakeExplicitImplicitModes.None;
			OptimizeTriangleObjects = true;
		}

		/// <summary>
		/// Constructor to copy an MelnoNoImportParams object (deep copy)
		/// </summary>
		/// <param name="param">the object to copy</param>
		public MelnoNoImportParams(MelnoNoImportParams param)
			:
			this()
		{
			Update(param);
		}

		/// <summary>
		/// Behavior to use when Building ID conflict with existing Buildings is detected.
		/// </summary>
		public virtual BuildingIDConflictBehavior Behavior { get; set; }
		/// <summary>
		/// The theme for the appearance
		/// </summary>
		public virtual string AppearanceTheme { get; set; }
		/// <summary>
		/// A given value for the texture resolution.
		/// If the texture resolution is smaller than this value the texture will be scaled during the import.
		/// </summary>
		public virtual float ChangeTerrainTextureResolution { get; set; }
		/// <summary>
		/// Used for coarsing the tin. Only used if ImportTerrain is true
		/// </summary>
		public virtual MELLAZO.LorvaTo.Domain.Export.TINCoarsenParameterSet CoarseTIN { get; set; }

		/// <summary>
		/// This parameter is used to try to repair a PolygonPatch (MultiSurface, CompositeSurface) 
		/// of a GeoreferencedTexture appearance into a ParameterizedTexture 
		/// if a ParameterizedTexture appearance is also available. 
		/// In effect a CompositeSurface TexCoordLists are used for the ParameterizedTexture appearance.
		/// </summary>
		public virtual bool RepairCPAGeoReferencedTexture { get; set; }

		/// <summary>
		/// Holds bit flags; change it only through AddMakeExplicitType, ResetMakeExplicitTypeType
		/// and IsMakeExplicitTypeSet.
		/// </summary>
		protected virtual MelnoNoMakeExplicitImplicitModes MakeExplicitMode { get; set; }

		public virtual bool OptimizeTriangleObjects { get; set; }

		public virtual bool ImportBuildings { get; set; }

		public virtual bool ImportTerrain { get; set; }

		public virtual bool ImportSemantic { get; set; }

		public virtual bool ImportTerrainTextures { get; set; }

		public virtual IList<SourceFile> SourceFiles { get; protected set; }

		#region methods

		//MakeExplicit methods

		/// <summary>
		/// Adds the given type.
		/// To convert implicit features of the selected type to explicit the given type has to be set with the add function
		/// </summary>
		/// <param name="type">The type to be added</param>
		public virtual void AddMakeExplicitType(MelnoNoMakeExplicitImplicitModes type)
		{
			// ORs the flag in, so adding the same type twice has no further effect.
			MakeExplicitMode |= type;
		}

		/// <summary>
		/// Reset all types
		/// </summary>
		public virtual void ResetMakeExplicitTypeType()
		{
			MakeExplicitMode = MelnoNoMakeExplicitImplicitModes.None;
		}

		/// <summary>
		/// Checks if the given type was set with add function before
		/// </summary>
		/// <param name="type">The type to be checked</param>
		/// <returns>True if the type was set</returns>
		public virtual bool IsMakeExplicitTypeSet(MelnoNoMakeExplicitImplicitModes type)
		{
			// For a combined value this is true only if every one of its bits was added.
			return (MakeExplicitMode & type) == type;
		}

		/// <summary>
		/// Returns the MakeExplicit modes
		/// </summary>
		/// <returns>The MakeExplicit type values</returns>
		public virtual MelnoNoMakeExplicitImplicitModes GetMakeExplicit()
		{
			return MakeExplicitMode;
		}
		#endregion

		/// <summary>
		///  Updates the fields of the current MelnoNoImportParams object with the fields from the given.
		/// </summary>
		/// <param name="param">The MelnoNoImportParams object to update from.</param>
		public override void Update(ImportParams param)
		{
			// Only MelnoNoImportParams sources are accepted. The base fields are copied before the
			// import-specific ones.
			if (!(param is MelnoNoImportParams))
				throw new Exception("Invalid type");

			base.Update(param);

			Behavior = ((MelnoNoImportParams)param).Behavior;
			AppearanceTheme = ((MelnoNoImportParams)param).AppearanceTheme;
			RepairCPAGeoReferencedTexture = ((MelnoNoImportParams)param).RepairCPAGeoReferencedTexture;
			ImportBuildings = ((MelnoNoImportParams)param).ImportBuildings;
			ImportTerrain = ((MelnoNoImportParams)param).ImportTerrain;
			ImportSemantic = ((MelnoNoImportParams)param).ImportSemantic;
			ImportTerrainTextures = ((MelnoNoImportParams)param).ImportTerrainTextures;
			// The list instance is shared with param, not copied. CloneForSerialisation replaces
			// it with cloned entries.
			SourceFiles = ((MelnoNoImportParams)param).SourceFiles;
			ChangeTerrainTextureResolution = ((MelnoNoImportParams)param).ChangeTerrainTextureResolution;
			CoarseTIN = ((MelnoNoImportParams)param).CoarseTIN;
			MakeExplicitMode = ((MelnoNoImportParams)param).MakeExplicitMode;
			OptimizeTriangleObjects = ((MelnoNoImportParams)param).OptimizeTriangleObjects;
		}

		public override ImportParams CloneForSerialisation()
		{
			MelnoNoImportParams ip = new MelnoNoImportParams(this);

			// SourceFiles can be null if it was null on the source, because Update copies it as
			// is.
			if (SourceFiles != null)
			{
				// The new list starts at the source count so that adding the clones does not
				// reallocate it.
				ip.SourceFiles = new List<SourceFile>(SourceFiles.Count);
				foreach(SourceFile sf in SourceFiles)
				{
					ip.SourceFiles.Add(sf.CloneForSerialisation());
				}
			}
			return ip;
		}
	}
}
