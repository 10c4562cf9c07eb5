/*
 * Reads a property model from a password-protected zip archive, given either a file or a stream. A
 * file is opened through MasqueradedZipStream, and the named entry is extracted into memory.
 * DeserializeFromStream then reads an offset header from the "Property.dat" entry and
 * binary-deserializes the rest with that offset in the streaming context.
 */
using Ionic.Zip;
using Shared.Classes;
using Shared.Core.IO;
using Shared.Geo.Common;
using Shared.Semantic.Data;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

#nullable disable
namespace Shared.Semantic;

public class SemanticReader
{
  /// <summary>
  /// Read once, when the class is first used, and used both to open the archive and to extract
  /// entries.
  /// </summary>
  private static readonly string Password = OurSecretKeyProvider.getSecretKeyString("model_password");

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Stream Unzip(string strFilename, string strEntryName)
  {
    Stream stream = (Stream) new MasqueradedZipStream((Stream) new FileStream(strFilename, FileMode.Open, FileAccess.Read, FileShare.Read));
    try
    {
      return SemanticReader.Unzip(stream, strEntryName);
    }
    finally
    {
      // Closing here is fine because the entry was already copied into the returned MemoryStream.
      stream.Close();
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private static Stream Unzip(Stream stream, string strEntryName)
  {
    ZipFile zipFile = null;
    try
    {
      zipFile = ZipFile.Read(stream);
      zipFile.Password = SemanticReader.Password;
      foreach (ZipEntry entry in zipFile.Entries)
      {
        if (entry.FileName == strEntryName)
        {
          MemoryStream memoryStream = new MemoryStream();
          entry.ExtractWithPassword(memoryStream, SemanticReader.Password);
          memoryStream.Position = 0L;
          return memoryStream;
        }
      }
      // This is not a ZipException, so it propagates instead of returning null.
      throw new Exception("Element could not be found in the archive");
    }
    catch (Ionic.Zip.ZipException)
    {
      // A stream that is not a readable zip yields null, which DeserializeFromStream turns into
      // NotSupportedException.
      return null;
    }
    finally
    {
      if (zipFile != null)
        zipFile.Dispose();
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static IProperty DeserializeFromStream(Stream s)
  {
    Stream stream = SemanticReader.Unzip(s, "Property.dat");
    if (stream == null)
      throw new NotSupportedException("The Stream doesn't contain a valid Semantic-Zip Archive");
    BinaryFormatter binaryFormatter = new BinaryFormatter();
    BinaryReader br = new BinaryReader(stream);
    GeoVector3 geoVector3 = new GeoVector3();
    // The entry starts with three 16-byte decimals (48 bytes) forming the offset, and the
    // formatter continues from the position after them.
    geoVector3.X = br.ReadDecimal();
    geoVector3.Y = br.ReadDecimal();
    geoVector3.Z = br.ReadDecimal();
    BuildingWrapper buildingWrapper = new BuildingWrapper();
    buildingWrapper.offset = geoVector3;
    // The wrapper holding the offset becomes the context's additional object, so it reaches the
    // objects being deserialized through their StreamingContext.
    binaryFormatter.Context = new StreamingContext(binaryFormatter.Context.State, buildingWrapper);
    IProperty property = (IProperty) binaryFormatter.Deserialize(stream);
    br.Close();
    return property;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static IProperty DeserializeFromStream(string strFilename)
  {
    Stream stream = (Stream) new MasqueradedZipStream((Stream) new FileStream(strFilename, FileMode.Open, FileAccess.Read, FileShare.Read));
    try
    {
      return SemanticReader.DeserializeFromStream(stream);
    }
    finally
    {
      stream.Close();
    }
  }
}
