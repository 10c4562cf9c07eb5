/*
 * Implements the same receiver and prototype interfaces as a do-nothing sink. Every callback
 * returns without effect and every query reports that nothing exists. Code that needs a receiver
 * can run with it without keeping any imported data.
 */
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Import;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Import.GeometryClasses;
using System;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Interfaces.Import
{

	public class Null3DDataReceiver : I3DDataReceiver, IImplicitGeometryPool, IImplicitPrototypGetter
	{

		// IMetaFileReceiver3D

		public IMetaDataReceiver MetaDataReceiver { get { return null; } }

		public void OnStartNewModel(string workingDirectoryPath, MelnoNo.Shared.CoordinateSystemAxis eastingCoordinate, MelnoNo.Shared.CullMode cullMode) { }
		public void OnStartNewModel(string workingDirectoryPath) { }

		public void OnEndModel() { }

		public void OnCancelRequest() { }

		/// <summary>
		/// Setting the path is ignored, so reading it back always gives null.
		/// </summary>
		public string WorkingDirectoryPath { get { return null; } set { } }


		/// <summary>
		/// Errors and warnings are dropped silently, including any exception passed in.
		/// </summary>
		public void OnErrorOccured(string errorDescription, Exception e) { }
		public void OnWarningOccured(MelnoNo.Shared.Warning warning) { }
		public void OnWarningOccured(ProblemType type, MAPWarningType subtype, List<KeyValuePair<string, string>> details) { }
		public void OnWarningOccured(ProblemType type, MAPWarningType subtype, KeyValuePair<string, string> detail) { }

		public void OnAddGeoReference(GeoReference geoReference) { }

		public void OnAddChangeTerrainTextureResolution(float newResolution) { }

		/// <summary>
		/// Groups, TINs and semantics passed in are neither kept nor inspected.
		/// </summary>
		public void OnNewGroup(List<GeomGroup> groups) { }

		public void OnNewImplicitGeometry(Dictionary<IPrototype, List<GeomImplicitInstance>> dicImplicites) { }

		public void OnAddTIN(GeomTinPart tin) { }

		public void OnNewGroupSemantic(string groupID, MelnoNo.Shared.Common_Interfaces.ISemantic semantic) { }

		// IImplicitGeometryPool

		public IPrototype AddImplicitGeometryPrototype(string identifier, string descr, IAbstractGeomGroup prototype, double[][] defaultTransform, bool bDoTriangleOptimize) {
			// No prototype is stored, so a later TryGetImplicitGeometryPrototype for the same
			// identifier still fails.
			return null;
		}
		public GeomGroup GetGeometryPrototypeFromLibraryObject(string path, string mimeType, string libraryObject) {
			return null;
		}

		/// <summary>
		/// Follows the Try pattern: the out value is null and the result is false for any
		/// identifier.
		/// </summary>
		public bool TryGetImplicitGeometryPrototype(string identifier, out IPrototype prototype) {
			prototype = null;
			return false;
		}

		public bool ContainsGeometryPrototype(string identifier) {
			return false;
		}

		public bool TransformImplicitGeometriesToExplicit {
			get {
				return false;
			}
		}

		/// <summary>
		/// Returns null rather than a transformed group, so callers get no geometry back.
		/// </summary>
		public GeomGroup TransformFromPrototype(IPrototype prototype, decimal[] transformationMatrix, IVertex referencePoint, string newId) {
			return null;
		}

		/// <summary>
		/// Nothing is held, so there is nothing to release.
		/// </summary>
		public void Dispose() { }


    public void OnUpdateTexture(string surfaceID, string strTexturePath, IDictionary<string, IList<IVertexTextureCoordinate>> textureCoords) {
    }


    public void OnUpdateMaterial(string surfaceID, Material material) {
    }

		public void OnTerrainTexture(string strTexturePath, WorldFile worldFile, bool preferDiscWorldFile) { }
    public void OnTerrainTexture(string strTexturePath, WorldFile worldFile) { }
    public void OnTerrainTextures(List<Triple<string, WorldFile, bool>> Texture_WorldFile_PreferDisc) { }
	}

}
