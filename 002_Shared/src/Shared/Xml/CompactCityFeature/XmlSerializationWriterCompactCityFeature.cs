/*
 * Writes a Shared.XML.CompactCityFeature object and the records it holds as an XML document,
 * through the XmlSerializationWriter base class. The public entry method starts the document and
 * passes the root to its own writer. That writer emits two hash strings, then the nested model
 * record, then every application record and every user record, each through a separate per-type
 * method. Each per-type method follows the same steps: a null check, an exact-type check, the
 * start element, attributes, child elements in a fixed order, and the end element. The order of
 * these calls is the element order in the output, so moving a call changes the XML layout.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Xml;
using System.Runtime.CompilerServices;

namespace Shared.Xml.CompactCityFeature
{
public class XmlSerializationWriterCompactCityFeature : System.Xml.Serialization.XmlSerializationWriter {

	/// <summary>
	/// A null root still produces a document, made of one empty CompactCityFeature tag.
	/// TopLevelElement tells the base writer that the next element is the top-level one. If o is
	/// any other type, the cast throws InvalidCastException.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Write7_CompactCityFeature(object o) {
		WriteStartDocument();
		if (o == null) {
			WriteEmptyTag(@"CompactCityFeature", @"");
			return;
		}
		TopLevelElement();
		Write6_CompactCityFeature(@"CompactCityFeature", @"", ((global::Shared.XML.CompactCityFeature)o), false, false);
	}

	/// <summary>
	/// Writes Name and AppId as attributes and Password, Begin and End as child elements. When o is
	/// null, something is written only if isNullable is true, and then it is an xsi:nil element.
	/// Every caller in this class passes false, so null list entries are skipped without output.
	/// When needType is false, an instance of a subclass throws instead of being written as the
	/// base type. FromDateTime turns each date into XML Schema dateTime text, which is written raw.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Write5_UserFeatureRecord(string n, string ns, global::Shared.XML.UserFeatureRecord o, bool isNullable, bool needType) {
		if ((object)o == null) {
			if (isNullable) WriteNullTagLiteral(n, ns);
			return;
		}
		if (!needType && o.GetType() != typeof(global::Shared.XML.UserFeatureRecord)) throw CreateUnknownTypeException(o);
		{
			WriteStartElement(n, ns, o, false, null);
			if (needType) WriteXsiType(null, @"");
			WriteAttribute(@"Name", @"", ((global::Shared.XML.UserFeatureRecord)o).Name);
			WriteAttribute(@"AppId", @"", ((global::Shared.XML.UserFeatureRecord)o).AppId);
			WriteElementString(@"Password", @"", ((global::Shared.XML.UserFeatureRecord)o).Password);
			WriteElementStringRaw(@"Begin", @"", System.Xml.Serialization.XmlSerializationWriter.FromDateTime(((global::Shared.XML.UserFeatureRecord)o).Begin));
			WriteElementStringRaw(@"End", @"", System.Xml.Serialization.XmlSerializationWriter.FromDateTime(((global::Shared.XML.UserFeatureRecord)o).End));
			WriteEndElement(o);
		}
	}

	/// <summary>
	/// Writes the Id attribute, then AuthorizationCode, Begin, End, one Grant element per string in
	/// the Grant list, and finally UserAuth. A null Grant list writes no Grant elements, the same
	/// as an empty list. The cast to List&lt;string&gt; throws if the property holds any other
	/// collection type. XmlConvert.ToString renders UserAuth as culture-invariant XML text.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Write4_ApplicationFeatureRecord(string n, string ns, global::Shared.XML.ApplicationFeatureRecord o, bool isNullable, bool needType) {
		if ((object)o == null) {
			if (isNullable) WriteNullTagLiteral(n, ns);
			return;
		}
		if (!needType && o.GetType() != typeof(global::Shared.XML.ApplicationFeatureRecord)) throw CreateUnknownTypeException(o);
		{
			WriteStartElement(n, ns, o, false, null);
			if (needType) WriteXsiType(null, @"");
			WriteAttribute(@"Id", @"", ((global::Shared.XML.ApplicationFeatureRecord)o).Id);
			WriteElementString(@"AuthorizationCode", @"", ((global::Shared.XML.ApplicationFeatureRecord)o).AuthorizationCode);
			WriteElementStringRaw(@"Begin", @"", System.Xml.Serialization.XmlSerializationWriter.FromDateTime(((global::Shared.XML.ApplicationFeatureRecord)o).Begin));
			WriteElementStringRaw(@"End", @"", System.Xml.Serialization.XmlSerializationWriter.FromDateTime(((global::Shared.XML.ApplicationFeatureRecord)o).End));
			{
				System.Collections.Generic.List<System.String> a = (System.Collections.Generic.List<System.String>)((global::Shared.XML.ApplicationFeatureRecord)o).Grant;
				if (a != null) {
					for (int ia = 0; ia < ((System.Collections.ICollection)a).Count; ia++) {
						WriteElementString(@"Grant", @"", ((global::System.String)a[ia]));
					}
				}
			}
			WriteElementStringRaw(@"UserAuth", @"", System.Xml.XmlConvert.ToString(((global::Shared.XML.ApplicationFeatureRecord)o).UserAuth));
			WriteEndElement(o);
		}
	}

	/// <summary>
	/// Writes the Id attribute, followed by the AccessKey, ExpirationDate, OpenMsg and
	/// RemoteFeatureService elements in that order. The null and exact-type rules are the same as
	/// for the other record writers.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Write3_ModelFeatureRecord(string n, string ns, global::Shared.XML.ModelFeatureRecord o, bool isNullable, bool needType) {
		if ((object)o == null) {
			if (isNullable) WriteNullTagLiteral(n, ns);
			return;
		}
		if (!needType && o.GetType() != typeof(global::Shared.XML.ModelFeatureRecord)) throw CreateUnknownTypeException(o);
		{
			WriteStartElement(n, ns, o, false, null);
			if (needType) WriteXsiType(null, @"");
			WriteAttribute(@"Id", @"", ((global::Shared.XML.ModelFeatureRecord)o).Id);
			WriteElementString(@"AccessKey", @"", ((global::Shared.XML.ModelFeatureRecord)o).AccessKey);
			WriteElementStringRaw(@"ExpirationDate", @"", System.Xml.Serialization.XmlSerializationWriter.FromDateTime(((global::Shared.XML.ModelFeatureRecord)o).ExpirationDate));
			WriteElementString(@"OpenMsg", @"", ((global::Shared.XML.ModelFeatureRecord)o).OpenMsg);
			WriteElementString(@"RemoteFeatureService", @"", ((global::Shared.XML.ModelFeatureRecord)o).RemoteFeatureService);
			WriteEndElement(o);
		}
	}

	/// <summary>
	/// The model record is passed with isNullable set to false, so a null ModelFeatureRecord writes
	/// no element at all. Each list item becomes a sibling element directly under the root, with no
	/// wrapper element. For example, if both hashes are set and there are two application records
	/// and one user record, the root holds AuthHash, CCMHash, ModelFeatureRecord,
	/// ApplicationRecord, ApplicationRecord, UserRecord.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Write6_CompactCityFeature(string n, string ns, global::Shared.XML.CompactCityFeature o, bool isNullable, bool needType) {
		if ((object)o == null) {
			if (isNullable) WriteNullTagLiteral(n, ns);
			return;
		}
		if (!needType && o.GetType() != typeof(global::Shared.XML.CompactCityFeature)) throw CreateUnknownTypeException(o);
		{
			WriteStartElement(n, ns, o, false, null);
			if (needType) WriteXsiType(null, @"");
			WriteElementString(@"AuthHash", @"", ((global::Shared.XML.CompactCityFeature)o).AuthHash);
			WriteElementString(@"CCMHash", @"", ((global::Shared.XML.CompactCityFeature)o).CCMHash);
			Write3_ModelFeatureRecord(@"ModelFeatureRecord", @"", ((global::Shared.XML.CompactCityFeature)o).ModelFeatureRecord, false, false);
			{
				System.Collections.Generic.List<global::Shared.XML.ApplicationFeatureRecord> a = (System.Collections.Generic.List<global::Shared.XML.ApplicationFeatureRecord>)((global::Shared.XML.CompactCityFeature)o).ApplicationRecords;
				if (a != null) {
					for (int ia = 0; ia < ((System.Collections.ICollection)a).Count; ia++) {
						Write4_ApplicationFeatureRecord(@"ApplicationRecord", @"", ((global::Shared.XML.ApplicationFeatureRecord)a[ia]), false, false);
					}
				}
			}
			{
				System.Collections.Generic.List<global::Shared.XML.UserFeatureRecord> a = (System.Collections.Generic.List<global::Shared.XML.UserFeatureRecord>)((global::Shared.XML.CompactCityFeature)o).UserRecords;
				if (a != null) {
					for (int ia = 0; ia < ((System.Collections.ICollection)a).Count; ia++) {
						Write5_UserFeatureRecord(@"UserRecord", @"", ((global::Shared.XML.UserFeatureRecord)a[ia]), false, false);
					}
				}
			}
			WriteEndElement(o);
		}
	}

	/// <summary>
	/// Registers no callbacks, because every type in this graph is written by a direct method call.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void InitCallbacks() {
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public XmlSerializationWriterCompactCityFeature() {
	}
}

}
