/*
 * Defines the classes that XmlSerializer maps to and from the CompactCityFeature XML document.
 * CompactCityFeature is the root in a fixed namespace and holds a hash string, one
 * ModelFeatureRecord, and repeated ApplicationFeatureRecord and UserFeatureRecord elements;
 * GetSerializer hands out one cached serializer for it. CompactCityFeatureOld maps to the same
 * root element name and namespace but uses a different layout: a wrapped list of Feature elements,
 * each with FeatureRecord entries that carry a user, a password, a date range and polygon regions.
 * Every type here is a plain property bag whose setters only assign, and every list is created in
 * a constructor.
 */
using Authenticable = MelnoNo.Shared.Authenticable;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Shared.XML
{
    /// <summary>
    /// Root element of the current layout; IsNullable = false means a null root is never written as
    /// an xsi:nil element.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melnono.de/COMPACT_CITY_FEATURE")]
    [XmlRoot(Namespace = "http://www.melnono.de/COMPACT_CITY_FEATURE", IsNullable = false)]
    public class CompactCityFeature : Authenticable
    {
        /// <summary>
        /// Backed by int: CityViewer is 0 and MAP gets 1 by implicit increment.
        /// </summary>
        public enum ApplicationId : int
        {
            CityViewer = 0,
            MAP
        };

        /// <summary>
        /// Values run from 0 upward by one, so Measuring is 4 and CAN_READ_AND_WRITE is 16. They
        /// are not powers of two, so they cannot be OR-combined as flags. Inserting a member in the
        /// middle renumbers every member after it.
        /// </summary>
        public enum ModelPermission
        {
            Viewing = 0,
            ObjectSearch,
            AddressSearch,
            AddressInfo,
            Measuring,
            ObjectId,
            ObjectConcealment,
            Overlays,
            Recorder,
            PoI,
            Stereo,
            ShadowSimulation,
            DisplayFilter,
            Pointcloud,
            Panorama,
            VectorData,
            CAN_READ_AND_WRITE
        }

        /// <summary>
        /// Shared by all callers; it stays null until the first GetSerializer call fills it.
        /// </summary>
        private static XmlSerializer _serializer;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static XmlSerializer GetSerializer()
        {
            // The first call builds the serializer and every later call returns that same
            // instance.
            if (_serializer == null)
            {
                // The concrete serializer type lives in the Shared.Xml.CompactCityFeature
                // namespace; assigning it to this field proves it derives from XmlSerializer.
                _serializer = new Shared.Xml.CompactCityFeature.CompactCityFeatureSerializer();
            }
            return _serializer;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CompactCityFeature()
        {
            // Pre-creating the record and both lists means a freshly built instance can be filled
            // with Add calls without null checks.
            this.ModelFeatureRecord = new ModelFeatureRecord();
            this.ApplicationRecords = new List<ApplicationFeatureRecord>();
            this.UserRecords = new List<UserFeatureRecord>();
        }

        /// <summary>
        /// Without an XML attribute this is written as a CCMHash child element, and XmlSerializer
        /// omits that element while the value is null.
        /// </summary>
        string _ccmHash;
        public string CCMHash
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._ccmHash; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._ccmHash = value; }
        }

        ModelFeatureRecord _modelFeatureRecord;
        public ModelFeatureRecord ModelFeatureRecord
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._modelFeatureRecord; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._modelFeatureRecord = value; }
        }

        List<ApplicationFeatureRecord> _applicationRecords;
        /// <summary>
        /// XmlElement on a list writes each item as a repeated ApplicationFeatureRecord element
        /// directly under the root, with no wrapping container element.
        /// </summary>
        [XmlElement("ApplicationFeatureRecord")]
        public List<ApplicationFeatureRecord> ApplicationRecords
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._applicationRecords; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._applicationRecords = value; }
        }

        List<UserFeatureRecord> _userRecords;
        /// <summary>
        /// Same unwrapped layout as ApplicationRecords: each user becomes its own UserFeatureRecord
        /// element under the root.
        /// </summary>
        [XmlElement("UserFeatureRecord")]
        public List<UserFeatureRecord> UserRecords
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._userRecords; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._userRecords = value; }
        }
    }

    /// <summary>
    /// Has no XmlRoot of its own; it appears only as the ModelFeatureRecord child element, named
    /// after the property that holds it.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ModelFeatureRecord
    {
        string _id;
        /// <summary>
        /// Written as an Id attribute on the ModelFeatureRecord element rather than as a child
        /// element.
        /// </summary>
        [XmlAttribute]
        public string Id
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._id; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._id = value; }
        }

        string _accessKey;
        public string AccessKey
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._accessKey; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._accessKey = value; }
        }

        /// <summary>
        /// DateTime is a value type, so it is always written; if it is never set or is missing when
        /// read, it stays DateTime.MinValue.
        /// </summary>
        private DateTime _expirationDate;
        public DateTime ExpirationDate
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._expirationDate; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._expirationDate = value; }
        }

        string _openMsg;
        public string OpenMsg
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._openMsg; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._openMsg = value; }
        }

        string _remoteFeatureService;
        public string RemoteFeatureService
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._remoteFeatureService; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._remoteFeatureService = value; }
        }
    }

    /// <summary>
    /// One application's entry: an Id attribute, an authorization code, a Begin/End window, grant
    /// strings and a user-auth flag.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ApplicationFeatureRecord
    {

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ApplicationFeatureRecord()
        {
            // Grant starts empty rather than null, so a record that is read without Grant elements
            // still yields a usable list.
            this.Grant = new List<string>();
        }

        string _id;
        [XmlAttribute]
        public string Id
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._id; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._id = value; }
        }

        string _authorizationCode;
        public string AuthorizationCode
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._authorizationCode; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._authorizationCode = value; }
        }

        /// <summary>
        /// Nothing here compares Begin with End; each is stored exactly as set or read.
        /// </summary>
        DateTime _begin;
        public DateTime Begin
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._begin; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._begin = value; }
        }

        DateTime _end;
        public DateTime End
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._end; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._end = value; }
        }

        List<string> _grant;
        /// <summary>
        /// Each string becomes its own Grant element with no wrapper, so two grants produce two
        /// sibling Grant elements.
        /// </summary>
        [XmlElement("Grant")]
        public List<string> Grant
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._grant; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._grant = value; }
        }

        bool _userAuth;
        /// <summary>
        /// Defaults to false, which is also the value left when the element is absent from the
        /// input.
        /// </summary>
        public bool UserAuth
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._userAuth; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._userAuth = value; }
        }
    }

    /// <summary>
    /// One user's entry, keyed by the Name and AppId attributes; it has no constructor-created
    /// lists.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class UserFeatureRecord
    {

        string _name;
        [XmlAttribute]
        public string Name
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._name; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._name = value; }
        }

        string _appId;
        /// <summary>
        /// A free-form string attribute, distinct from the ApplicationId enum above; nothing here
        /// converts between the two.
        /// </summary>
        [XmlAttribute]
        public string AppId
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._appId; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._appId = value; }
        }

        string _password;
        public string Password
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._password; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._password = value; }
        }

        DateTime _begin;
        public DateTime Begin
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._begin; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._begin = value; }
        }

        DateTime _end;
        public DateTime End
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this._end; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this._end = value; }
        }

		/// <summary>
		/// String conversion shows the Name attribute; it returns null while Name is unset.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UserFeatureRecord()
        {
        }
    }

    /// <summary>
    /// ElementName makes this older layout share the root name and namespace of CompactCityFeature.
    /// A document's root therefore does not reveal which layout it holds; only the serializer type
    /// picked for it does.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.melnono.de/COMPACT_CITY_FEATURE")]
    [XmlRoot(ElementName = "CompactCityFeature", Namespace = "http://www.melnono.de/COMPACT_CITY_FEATURE", IsNullable = false)]
	[System.Diagnostics.DebuggerStepThrough]
	[System.ComponentModel.DesignerCategory("code")]
    public class CompactCityFeatureOld : Authenticable
    {

        /// <summary>
        /// Only the feature list is created in the constructor; the hash stays null until it is
        /// set.
        /// </summary>
        List<Feature> m_listFeatures;
        string m_strCcmHash;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CompactCityFeatureOld()
        {
            m_listFeatures = new List<Feature>();
        }

        public string CCMHash
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_strCcmHash; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_strCcmHash = value; }
        }
        /// <summary>
        /// XmlArrayItem gives a wrapped layout: a FeatureList element whose children are Feature
        /// elements, and IsNullable = false means null entries are not written as nil elements.
        /// </summary>
        [XmlArrayItem("Feature", IsNullable = false)]
        public List<Feature> FeatureList
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_listFeatures; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_listFeatures = value; }
        }
    }

    /// <summary>
    /// One feature of the older layout: identifying strings plus a wrapped list of per-user
    /// records.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
	[System.ComponentModel.DesignerCategory("code")]
    public class Feature
    {
        List<FeatureRecord> m_listRecords;
        string m_strAuthCode;
        string m_strName;
        string m_strRemoteFeatureService;
        string m_strUuid;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Feature()
        {
            m_listRecords = new List<FeatureRecord>();
        }

        public string UUID
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_strUuid; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_strUuid = value; }
        }
        public string Name
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_strName; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_strName = value; }
        }
        public string AuthenticationCode
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_strAuthCode; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_strAuthCode = value; }
        }
        public string RemoteFeatureService
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_strRemoteFeatureService; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_strRemoteFeatureService = value; }
        }
        /// <summary>
        /// Each FeatureRecord is written as a Feature element inside a RecordList element, so the
        /// item element name does not match the item type's name.
        /// </summary>
        [XmlArrayItem("Feature", IsNullable = false)]
        public List<FeatureRecord> RecordList
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_listRecords; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_listRecords = value; }
        }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
	[System.ComponentModel.DesignerCategory("code")]
    public class FeatureRecord
    {
        /// <summary>
        /// Start and end dates default to DateTime.MinValue; only the region list is created in the
        /// constructor.
        /// </summary>
        DateTime m_dtEnd;
        DateTime m_dtStart;
        List<List<string>> m_listRegion;
        string m_strPassword;
        string m_strUser;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FeatureRecord()
        {
            m_listRegion = new List<List<string>>();
        }

        public string User
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_strUser; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_strUser = value; }
        }
        public string Password
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_strPassword; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_strPassword = value; }
        }
        public DateTime StartDate
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_dtStart; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_dtStart = value; }
        }
        public DateTime EndDate
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_dtEnd; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_dtEnd = value; }
        }
        /// <summary>
        /// The two nesting levels name the elements: each inner list becomes a Polygon element
        /// under Region, and each string becomes a Point element in it. For example, two lists of
        /// three strings each give a Region with two Polygon children, each holding three Point
        /// elements.
        /// </summary>
        [XmlArrayItem("Polygon", IsNullable = false, NestingLevel = 0)]
        [XmlArrayItem("Point", IsNullable = false, NestingLevel = 1)]
        public List<List<string>> Region
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.m_listRegion; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.m_listRegion = value; }
        }
    }
}
