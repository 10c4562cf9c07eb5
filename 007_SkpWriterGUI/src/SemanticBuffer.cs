/*
 * Collects semantic attributes per building ID, grouping each building's name/value pairs under a
 * "Standard attribute" map and a "Generic attribute" map. Callers open a building with
 * BeginNewBuilding, add pairs with AddEntry, and close it with EndCurrentBuilding. The
 * current-building fields cache the open building's maps between those calls. Stored entries are
 * read with GetEntry and dropped with RemoveEntry.
 */
using System;
using System.Collections.Generic;

namespace SkpWriterGUI
{
	class SemanticBuffer
	{
		private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> _entrys;//<building ID, <"Standard attribute" or "Generic attribute", <name, value>>>

		private Dictionary<string, Dictionary<string, string>> _currentEntry;
		private Dictionary<string, string>                     _currentStandard;
		private Dictionary<string, string>                     _currentGeneric;

		private string	_currentBuildingID;

		private LogFile _logFile;
		
		public SemanticBuffer(LogFile logFile)
		{
            _entrys  = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            _logFile = logFile;
		}
		
		public void BeginNewBuilding(string strBuildingId)
		{
		    if(string.IsNullOrEmpty(strBuildingId))
                return;

			if(!_entrys.ContainsKey(strBuildingId))
				_entrys.Add(strBuildingId, new Dictionary<string, Dictionary<string, string>>());

			// This lookup succeeds after the add above, so reopening an ID that already exists
			// resumes its maps and later pairs merge into them.
			if( _entrys.TryGetValue(strBuildingId, out _currentEntry) )
			{
				_currentBuildingID = strBuildingId;
				// A category map exists only once a pair of that category was added, so the cache
				// may stay null here; AddEntry creates the map on first use.
				_currentEntry.TryGetValue("Standard attribute", out _currentStandard);
				_currentEntry.TryGetValue("Generic attribute",  out _currentGeneric);
			}
		}
		
		public void AddEntry(SemanticAttributeNameCategories category, string left, string right)
		{
			// Pairs are dropped while no building is open, and whenever the name or value is
			// empty.
			if(_currentEntry == null)
                return;
			if(string.IsNullOrEmpty(left) || string.IsNullOrEmpty(right))
				return;
			
			switch (category)
            {
                case SemanticAttributeNameCategories.Standard:
                    if(_currentStandard == null)
                    {
                        _currentEntry.Add("Standard attribute", new Dictionary<string, string>());
                        _currentEntry.TryGetValue("Standard attribute", out _currentStandard);
                    }
                    // Names must be unique within a category: adding ("height","10") and then
                    // ("height","12") keeps "10" and logs the second pair as not added.
                    try
                    {
                        _currentStandard.Add(left, right);
                    }
                    catch(ArgumentException)
                    {
                        _logFile.WriteStripline();
                        _logFile.WriteLine("Attribute with the same name already exists as Standard attribute for building: \"" + _currentBuildingID + "\"");
                        _logFile.WriteLine("name: \"" + left + "\" value: \"" + right + "\" has not been added!");
                    }
                    break;

                case SemanticAttributeNameCategories.Generic:
                    if(_currentGeneric == null)
                    {
                        _currentEntry.Add("Generic attribute", new Dictionary<string, string>());
                        _currentEntry.TryGetValue("Generic attribute", out _currentGeneric);
                    }
                    try
                    {
                        _currentGeneric.Add(left, right);
                    }
                    catch(ArgumentException)
                    {
                        _logFile.WriteStripline();
                        _logFile.WriteLine("Attribute with the same name already exists as Generic attribute for building: \"" + _currentBuildingID + "\"");
                        _logFile.WriteLine("name: \"" + left + "\" value: \"" + right + "\" has not been added!");
                    }
				    break;
            }
		}

		/// <summary>
		/// Returns null for an ID that was never begun or has been removed.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> GetEntry(string ID)
	    {
			Dictionary<string, Dictionary<string, string>> entry;
		    if( !_entrys.TryGetValue(ID, out entry) )
                return null;
			
		    return entry;
	    }

	    public void RemoveEntry(string ID)
	    {
		    _entrys.Remove(ID);
	    }


		public void EndCurrentBuilding()
		{
			// Clearing all cached references stops AddEntry from writing into this building until
			// BeginNewBuilding is called again.
			_currentBuildingID = "";
			_currentEntry      = null;
			_currentStandard = null;
			_currentGeneric  = null;
		}

	    /// <summary>
	    /// Counts every begun building, including those with no attributes.
	    /// </summary>
	    public int count()
	    {
		    return _entrys.Count;
	    }
	}
}
