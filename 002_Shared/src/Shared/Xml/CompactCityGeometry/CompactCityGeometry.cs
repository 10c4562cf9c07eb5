/*
 * Connects Shared.XML.CompactCityGeometry to the XmlSerializer framework by pairing it with a
 * dedicated reader and writer. XmlSerializer1 creates those instances.
 * CompactCityGeometrySerializer casts them back and calls their Read12 or Write12 method.
 * XmlSerializerContract exposes the same reader, writer and serializer under a single type key, so
 * this type is the only one it can handle.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Xml;
using System.Runtime.CompilerServices;

namespace Shared.Xml.CompactCityGeometry
{
/// <summary>
/// Each create call returns a new reader or writer, so no state carries over between operations.
/// Serialize and Deserialize below depend on exactly these types for their casts.
/// </summary>
public abstract class XmlSerializer1 : System.Xml.Serialization.XmlSerializer
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override System.Xml.Serialization.XmlSerializationReader CreateReader()
	{
		return new XmlSerializationReaderCompactCityGeometry();
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override System.Xml.Serialization.XmlSerializationWriter CreateWriter()
	{
		return new XmlSerializationWriterCompactCityGeometry();
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected XmlSerializer1()
	{
	}
}

/// <summary>
/// Only checks that the reader is at a start element named CompactCityGeometry in the empty
/// namespace. Nothing inside that element is validated.
/// </summary>
public sealed class CompactCityGeometrySerializer : XmlSerializer1 {

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override System.Boolean CanDeserialize(System.Xml.XmlReader xmlReader) {
		return xmlReader.IsStartElement(@"CompactCityGeometry", @"");
	}

	/// <summary>
	/// This cast depends on CreateWriter. A writer of any other type throws InvalidCastException.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void Serialize(System.Object objectToSerialize, System.Xml.Serialization.XmlSerializationWriter writer) {
		((XmlSerializationWriterCompactCityGeometry)writer).Write12_CompactCityGeometry(objectToSerialize);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override System.Object Deserialize(System.Xml.Serialization.XmlSerializationReader reader) {
		return ((XmlSerializationReaderCompactCityGeometry)reader).Read12_CompactCityGeometry();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public CompactCityGeometrySerializer() {
	}
}

public class XmlSerializerContract : global::System.Xml.Serialization.XmlSerializerImplementation {

	/// <summary>
	/// Every get returns a fresh instance. The instance is not cached.
	/// </summary>
	public override System.Xml.Serialization.XmlSerializationReader Reader { [MethodImpl(MethodImplOptions.NoInlining)]get { return new XmlSerializationReaderCompactCityGeometry(); } }

	public override System.Xml.Serialization.XmlSerializationWriter Writer { [MethodImpl(MethodImplOptions.NoInlining)]get { return new XmlSerializationWriterCompactCityGeometry(); } }

	/// <summary>
	/// The three maps use one key format: type name, root element name, a False flag and an empty
	/// namespace. Each table is built in a local first and stored only while the field is still
	/// null.
	/// </summary>
	Hashtable readMethods = null;
	public override System.Collections.Hashtable ReadMethods{ [MethodImpl(MethodImplOptions.NoInlining)]get {
		if (readMethods == null) {
			Hashtable _tmp = new Hashtable();
			_tmp[@"Shared.XML.CompactCityGeometry:CompactCityGeometry:False:"] = @"Read12_CompactCityGeometry";
			if (readMethods == null) readMethods = _tmp;
		}
		return readMethods;
	}}

	Hashtable writeMethods = null;
	public override System.Collections.Hashtable WriteMethods{ [MethodImpl(MethodImplOptions.NoInlining)]get {
		if (writeMethods == null) {
			Hashtable _tmp = new Hashtable();
			_tmp[@"Shared.XML.CompactCityGeometry:CompactCityGeometry:False:"] = @"Write12_CompactCityGeometry";
			if (writeMethods == null) writeMethods = _tmp;
		}
		return writeMethods;
	}}

	/// <summary>
	/// Holds one serializer instance that every reader of this table shares. GetSerializer, by
	/// contrast, creates a new one on each call.
	/// </summary>
	Hashtable typedSerializers = null;
	public override System.Collections.Hashtable TypedSerializers{ [MethodImpl(MethodImplOptions.NoInlining)]get {
		if (typedSerializers == null) {
			Hashtable _tmp = new Hashtable();
			_tmp.Add(@"Shared.XML.CompactCityGeometry:CompactCityGeometry:False:", new CompactCityGeometrySerializer());
			if (typedSerializers == null) typedSerializers = _tmp;
		}
		return typedSerializers;
	}}

	/// <summary>
	/// Requires an exact type match, so subclasses return false.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override System.Boolean CanSerialize(System.Type type) {
		if (type == typeof(global::Shared.XML.CompactCityGeometry)) return true;
		return false;
	}

	/// <summary>
	/// Returns null for every other type, including subclasses.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override System.Xml.Serialization.XmlSerializer GetSerializer(System.Type type) {
		if (type == typeof(global::Shared.XML.CompactCityGeometry)) return new CompactCityGeometrySerializer();
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public XmlSerializerContract() {
	}
}

}
