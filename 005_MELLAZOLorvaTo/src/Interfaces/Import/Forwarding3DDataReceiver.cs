/*
 * Passes every import callback and prototype request to the wrapped Receiver unchanged. A subclass
 * can override single virtual members to intercept or alter them, while the rest still reach the
 * inner receiver. Receiver must be set before any call, since each forwarding member uses it
 * without a null check. ContainsGeometryPrototype and TransformImplicitGeometriesToExplicit are
 * the exceptions: they answer false themselves instead of asking Receiver.
 */
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Import;
using MELLAZO.LorvaTo.Import.GeometryClasses;
using System;
using System.Collections.Generic;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Interfaces.Import {
  public class Forwarding3DDataReceiver : I3DDataReceiver, IImplicitGeometryPool, IImplicitPrototypGetter {

    /// <summary>
    /// This is the target of all forwarding. Disposing this wrapper also disposes the receiver held
    /// here.
    /// </summary>
    public I3DDataReceiver Receiver { get; set; }

    #region IFileReceiver3D Members
    // IDisposable
    public virtual void Dispose() { Receiver.Dispose(); }
    // IMetaFileReceiver3D
    public virtual IMetaDataReceiver MetaDataReceiver { get { return Receiver.MetaDataReceiver; } }

    /// <summary>
    /// The two OnStartNewModel overloads are forwarded separately, so the inner receiver sees the
    /// same overload the caller used.
    /// </summary>
    public virtual void OnStartNewModel(string workingDirectoryPath, MelnoNo.Shared.CoordinateSystemAxis eastingCoordinate, MelnoNo.Shared.CullMode cullMode) { Receiver.OnStartNewModel(workingDirectoryPath, eastingCoordinate, cullMode); }
    public virtual void OnStartNewModel(string workingDirectoryPath) { Receiver.OnStartNewModel(workingDirectoryPath); }

    public virtual void OnEndModel() { Receiver.OnEndModel(); }

    public virtual void OnCancelRequest() { Receiver.OnCancelRequest(); }

    public virtual string WorkingDirectoryPath { get { return Receiver.WorkingDirectoryPath; } set { Receiver.WorkingDirectoryPath = value; } }

    public virtual void OnErrorOccured(string errorDescription, Exception e) { Receiver.OnErrorOccured(errorDescription, e); }
    public virtual void OnWarningOccured(MelnoNo.Shared.Warning warning) { Receiver.OnWarningOccured(warning); }
    public virtual void OnWarningOccured(ProblemType type, MAPWarningType subtype, List<KeyValuePair<string, string>> details) {
      Receiver.OnWarningOccured(type, subtype, details);
    }
    public virtual void OnWarningOccured(ProblemType type, MAPWarningType subtype, KeyValuePair<string, string> detail) {
      Receiver.OnWarningOccured(type, subtype, detail);
    }

    public virtual void OnAddGeoReference(GeoReference geoReference) { Receiver.OnAddGeoReference(geoReference); }

    public virtual void OnAddChangeTerrainTextureResolution(float newResolution) { Receiver.OnAddChangeTerrainTextureResolution(newResolution); }

    public virtual void OnNewGroup(List<GeomGroup> groups) { Receiver.OnNewGroup(groups); }

    /// <summary>
    /// Unlike most members, this method, the prototype-pool methods below and OnTerrainTextures are
    /// not virtual, so subclasses cannot override them.
    /// </summary>
    public void OnNewImplicitGeometry(Dictionary<IPrototype, List<GeomImplicitInstance>> dicImplicites) { Receiver.OnNewImplicitGeometry(dicImplicites); }

    public virtual void OnAddTIN(GeomTinPart tin) { Receiver.OnAddTIN(tin); }

    public virtual void OnNewGroupSemantic(string groupID, MelnoNo.Shared.Common_Interfaces.ISemantic semantic) { Receiver.OnNewGroupSemantic(groupID, semantic); }

    // IImplicitGeometryPool

    public IPrototype AddImplicitGeometryPrototype(string identifier, string desc, IAbstractGeomGroup prototype, double[][] defaultTransform, bool bDoTriangleOptimize) {
      return Receiver.AddImplicitGeometryPrototype(identifier, desc, prototype, defaultTransform, bDoTriangleOptimize);
    }

    public GeomGroup GetGeometryPrototypeFromLibraryObject(string path, string mimeType, string libraryObject) {
      return Receiver.GetGeometryPrototypeFromLibraryObject(path, mimeType, libraryObject);
    }

    public bool TryGetImplicitGeometryPrototype(string identifier, out IPrototype prototype) {
      // The out value is whatever Receiver assigns.
      return Receiver.TryGetImplicitGeometryPrototype(identifier, out prototype);
    }

    /// <summary>
    /// Answers false for every identifier without consulting Receiver. Its result can therefore
    /// differ from TryGetImplicitGeometryPrototype, which does forward.
    /// </summary>
    public bool ContainsGeometryPrototype(string identifier) {
      return false;
    }

    /// <summary>
    /// Fixed at false here rather than taken from Receiver.
    /// </summary>
    public bool TransformImplicitGeometriesToExplicit {
      get {
        return false;
      }
    }

    public GeomGroup TransformFromPrototype(IPrototype prototype, decimal[] transformationMatrix, IVertex referencePoint, string newId) {
      return Receiver.TransformFromPrototype(prototype, transformationMatrix, referencePoint, newId);
    }

    // Texturen

    public virtual void OnUpdateTexture(string surfaceID, string strTexturePath, IDictionary<string, IList<IVertexTextureCoordinate>> textureCoords) {
      Receiver.OnUpdateTexture(surfaceID, strTexturePath, textureCoords);
    }

    public virtual void OnUpdateMaterial(string surfaceID, Material material) {
      Receiver.OnUpdateMaterial(surfaceID, material);
    }

    /// <summary>
    /// The overload without preferDiscWorldFile is forwarded as it is, not mapped onto this one
    /// with a default.
    /// </summary>
    public virtual void OnTerrainTexture(string strTexturePath, WorldFile worldFile, bool preferDiscWorldFile) {
      Receiver.OnTerrainTexture(strTexturePath, worldFile, preferDiscWorldFile);
    }
    public virtual void OnTerrainTexture(string strTexturePath, WorldFile worldFile) {
      Receiver.OnTerrainTexture(strTexturePath, worldFile);
    }
    /// <summary>
    /// Batch form: the whole list of texture paths, world files and prefer-disc flags goes to
    /// Receiver in one call.
    /// </summary>
    public void OnTerrainTextures(List<Triple<string, WorldFile, bool>> Texture_WorldFile_PreferDisc) {
      Receiver.OnTerrainTextures(Texture_WorldFile_PreferDisc);
    }
    #endregion
  }
}
