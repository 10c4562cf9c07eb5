namespace MELLAZO.LorvaTo.Interfaces.Import
{
    // with this interface each parser can notify the converter about its
    // outputfilter; first case for this is the semantic import so that not
    // a _huge_ list of things has to be imported but instead it is possible
    // to specifiy what is really needed - specifiy what you add to the
    // semantic exchange file and that is what you get out of the model

    public interface IMetaDataReceiver
    {
        /// <summary>
        /// Parsers ask this flag to decide which semantic-collection mode applies.
        /// </summary>
        bool Modus { get; }

        int ImportedColumns { get; }

        int ImportedRows { get; }

        void SetNamespaces(System.Collections.Generic.Dictionary<string, string> dic);

        /// <summary>
        /// Parameterless On* calls between Begin and EndCollectMetadata declare columns; the string
        /// overloads supply row values.
        /// </summary>
        void BeginCollectMetadata();

        void EndCollectMetadata();

        void OnClass();

        void OnName();

        void OnDescription();

        void OnFunction();

        void OnUsage();

        void OnYearOfConstruction();

        void OnYearOfDemolition();

        void OnRoofType();

        void OnMeasuredHeight();

        void OnStoreysAboveGround();

        void OnStoreysBelowGround();

        void OnAdress();

        void OnStringAttribute(string attributeName);

        void OnIntAttribute(string attributeName);

        void OnDoubleAttribute(string attributeName);

        void OnDateAttribute(string attributeName);

        void OnUriAttribute(string attributeName);

        void OnCreationDate();

        void OnTerminationDate();

        /// <summary>
        /// Declares an extern column; setExternValueType then fixes its value type and category.
        /// </summary>
        void onExternMetadata(string name, string description);

        /// <summary>
        /// Row values belong between BeginNewRow and EndCurrentRow inside this building-attribute
        /// bracket.
        /// </summary>
        void BeginCollectBuildingAttributes();

        void EndCollectBuildingAttributes();

        /// <summary>
        /// Writes out any rows still buffered.
        /// </summary>
        void FlushAll();

        void setExternValueType(string name, MelnoNo.Shared.Semantic.SemanticValueType type, MELLAZO.LorvaTo.Domain.Data.SemanticMetadataCategory category);

        void BeginNewRow(string strBuildingId);

        /// <summary>
        /// Hooks the row to a point when no building id exists.
        /// </summary>
        void BeginNewRow(MelnoNo.Shared.Common_Interfaces.IVertex refPoint);

        void EndCurrentRow();

        /// <summary>
        /// The name must match a column already declared through onExternMetadata.
        /// </summary>
        void onExternValue(string name, string value);

        void OnClass(string strClass);

        void OnName(string strName);

        void OnDescription(string strDescription);

        void OnFunction(string strFunction);

        void OnUsage(string strUsage);

        void OnYearOfConstruction(string strYearOfConstruction);

        void OnYearOfDemolition(string strYearOfDemolition);

        void OnRoofType(string strRoof);

        void OnMeasuredHeight(string strHeight);

        void OnStoreysAboveGround(string strStoreysAboveGround);

        void OnStoreysBelowGround(string strStoreysBelowGround);

        /// <summary>
        /// The address is passed as raw XML rather than as separate fields.
        /// </summary>
        void OnAdress(string xml);

        void OnStringAttribute(string attributeName, string stringAttribute);

        void OnIntAttribute(string attributeName, string intAttribute);

        void OnDoubleAttribute(string attributeName, string doubleAttribute);

        void OnDateAttribute(string attributeName, string dateAttribute);

        void OnUriAttribute(string attributeName, string uriAttribute);

        void OnCreationDate(string strCreationDaten);

        void OnTerminationDate(string strTerminationDaten);
    }
}
