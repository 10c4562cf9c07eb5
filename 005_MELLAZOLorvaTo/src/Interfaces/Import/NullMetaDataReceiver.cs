/*
 * Implements IMetaDataReceiver by accepting every callback and discarding its data. An import can
 * therefore drive the full metadata sequence (collect phases, rows, attribute handlers, warnings,
 * flushes) without anything being recorded or written. The only state that changes is Modus, which
 * turns true once EndCollectMetadata has been called. The imported row and column counters always
 * stay zero.
 */
using MelnoNo.Shared.Semantic;
using MELLAZO.LorvaTo.Domain.Data;


namespace MELLAZO.LorvaTo.Interfaces.Import
{
    public class NullMetaDataReceiver : IMetaDataReceiver
    {
        #region IMetaDataReceiver Members

        /// <summary>
        /// Namespace mappings are ignored and the dictionary is not kept.
        /// </summary>
        public void SetNamespaces(System.Collections.Generic.Dictionary<string, string> dic)
        {
        }

        public void BeginCollectMetadata() { }
        /// <summary>
        /// Modus is never set back to false, so a later BeginCollectMetadata does not reset it.
        /// </summary>
        public void EndCollectMetadata() { Modus = true; }

        #region Property handlers
        public void OnClass() { }
        public void OnName() { }
        public void OnDescription() { }
        public void OnFunction() { }
        public void OnUsage() { }
        public void OnYearOfConstruction() { }
        public void OnYearOfDemolition() { }
        public void OnRoofType() { }
        public void OnMeasuredHeight() { }
        public void OnStoreysAboveGround() { }
        public void OnStoreysBelowGround() { }
        public void OnAdress() { }
        public void OnStringAttribute(string attributeName) { }
        public void OnIntAttribute(string attributeName) { }
        public void OnDoubleAttribute(string attributeName) { }
        public void OnDateAttribute(string attributeName) { }
        public void OnUriAttribute(string attributeName) { }
        public void OnCreationDate() { }
        public void OnTerminationDate() { }

        #endregion

        public void BeginCollectBuildingAttributes() { }
        public void EndCollectBuildingAttributes() { }
        /// <summary>
        /// Nothing was stored, so there is nothing to remove, and unknown building ids cause no
        /// error.
        /// </summary>
        public void RemoveBuilding(string buildingID) { }

        public void FlushAll() { }

        public void BeginNewRow(string strBuildingId) { }
        /// <summary>
        /// Both row overloads, by building id or by reference point, are accepted and discarded
        /// alike.
        /// </summary>
        public void BeginNewRow(MelnoNo.Shared.Common_Interfaces.IVertex refPoint) { }
        public void EndCurrentRow() { }
        public bool Modus { get; private set; }

        #region On... methods


        public void OnClass(string strClass) { }
        public void OnDescription(string strDescription) { }
        public void OnFunction(string strFunction) { }
        public void OnUsage(string strUsage) { }
        public void OnYearOfConstruction(string strYearOfConstruction) { }
        public void OnYearOfDemolition(string strYearOfDemolition) { }
        public void OnRoofType(string strRoof) { }
        public void OnMeasuredHeight(string strHeight) { }
        public void OnStoreysAboveGround(string strStoreysAboveGround) { }
        public void OnStoreysBelowGround(string strStoreysBelowGround) { }
        public void OnAdress(string xml) { }
        public void OnStringAttribute(string attributeName, string stringAttribute) { }
        public void OnIntAttribute(string attributeName, string intAttribute) { }
        public void OnDoubleAttribute(string attributeName, string doubleAttribute) { }
        public void OnDateAttribute(string attributeName, string dateAttribute) { }
        public void OnUriAttribute(string attributeName, string uriAttribute) { }
        public void OnCreationDate(string strCreationDaten) { }
        public void OnTerminationDate(string strTerminationDaten) { }
        /// <summary>
        /// Warnings are dropped as well, so nothing the importer reports through this method is
        /// logged or shown.
        /// </summary>
        public void OnWarning(string strDescription, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> details) { }

        #endregion

        /// <summary>
        /// Never assigned, so both counters report 0 for any import.
        /// </summary>
        public int ImportedColumns { get; private set; }

        public int ImportedRows { get; private set; }

        /// <summary>
        /// The buildings sequence is never enumerated.
        /// </summary>
        public void FlushBuildings(System.Collections.Generic.IEnumerable<Domain.Data.Building> buildings) { }

        #endregion

        #region IMetaDataReceiver Members


        public void OnName(string strName) { }

        /// <summary>
        /// External metadata names and values, and their value types and categories, are discarded
        /// like the other attributes.
        /// </summary>
        public void onExternMetadata(string name, string description) { }
        public void onExternValue(string name, string value) { }
        public void setExternValueType(string name, SemanticValueType type, SemanticMetadataCategory category) { }

        #endregion
    }
}
