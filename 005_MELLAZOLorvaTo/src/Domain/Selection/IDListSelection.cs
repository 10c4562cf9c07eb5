/*
 * Selects buildings of a building set by a list of IDs, kept as ASCII bytes in which each ID ends
 * with '<'. SetIDList builds the bytes, and GetIDList splits them and caches the list. Update and
 * SetIDList drop that cache so it is rebuilt from the current bytes. CloneForSerialisation copies
 * the selection and swaps the owner and set for their serialisation clones.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;


namespace MELLAZO.LorvaTo.Domain.Selection
{
	[Serializable]
    public class IDListSelection : Selection
    {
        #region Constructors
        protected IDListSelection()
        {
        }

        public IDListSelection(ModelOwner owner, BuildingSetCommon set)
            :
			base (
                owner,
                set
            )

        {
            // Only building sets are allowed, and the check runs after the base constructor has
            // taken the owner and set.
            if (set.Type != AbstractSet.SetType.BuildingSet) {
                throw new Exception("Set must be a BuildingSet");
            }
        }
		public IDListSelection(IDListSelection idListSelection){
			this.Update(idListSelection);
		}
        #endregion

		#region PublicMethods
		public override void Update(Selection param)
		{
			base.Update(param);
			
			this.IDListBytes = ((IDListSelection)param).IDListBytes;
			// Drops the cached list so GetIDList rebuilds it from the copied bytes.
			_idList = null;

			if (!(param is IDListSelection) || param.Type != this.Type)
			{
				throw new Exception("Invalid type");
			}
		}
		#endregion

        #region Properties

        virtual public byte[] IDListBytes { get; protected set; }

		#endregion
		
		#region SubClassRegion
		/// <summary>
		/// IDs must not contain this character, since GetIDList splits on it.
		/// </summary>
		private const char idSeperator	= '<';	//id seperator that is assumed to build the id list
        private List<string> _idList;
		#endregion
		#region PublicSubClassMethods
		virtual public void SetIDList (IEnumerable<string> IDList)
		{	
			// Null leaves the bytes and cache unchanged. Null or empty IDs are skipped, so an
			// input with none left gives a zero-length array.
			if (IDList == null)
				return;
			
			ASCIIEncoding encoding	= new ASCIIEncoding();
			List<byte[]> list		= new List<byte[]>();
			int			 byteCount	= 0;
			foreach (string id in IDList)
				if (!string.IsNullOrEmpty(id))
				{
					// ASCIIEncoding turns non-ASCII characters into '?'. For the IDs "A1" and "B2"
					// the parts are "A1<" and "B2<", 6 bytes in all, which the loop below joins in
					// order.
					byte[] bytes= encoding.GetBytes(string.Concat(id, idSeperator));
					byteCount+= bytes.Length;
					list.Add(bytes);
				}
			
			IDListBytes= new byte[byteCount];
			int pos= 0;
			foreach(byte[] bytes in list)
			{
				bytes.CopyTo(IDListBytes, pos);
				pos+= bytes.Length;
			}

            _idList= null;
		}

		virtual public List<string> GetIDList ()
		{
			if (IDListBytes == null)
				return null;

			// The cached list itself is returned, so changes a caller makes to it appear in later
			// calls until the cache is cleared.
			if (_idList != null)
				return _idList;

			ASCIIEncoding encoding	= new ASCIIEncoding();
			String text = encoding.GetString(IDListBytes);
			// Continuing the example, "A1<B2<" splits into "A1", "B2" and a trailing empty string,
			// which the check below drops.
			string[] ids			= text.Split(idSeperator);
			_idList= new List<string>(ids.Length);
			foreach(string value in ids)
				if (!string.IsNullOrEmpty(value))
					_idList.Add(value);

			return _idList;
		}
        #endregion
		#region OverloadedMethods
		public override Selection CloneForSerialisation(NHibernate.ISession session)
		{
			IDListSelection Clone	= new IDListSelection(this);
            if (Clone.Owner != null)
				Clone.Owner			= Clone.Owner.CloneForSerialisation();

            // Set speichert extra Buildings, brauch man hier nicht.
            if (Clone.Set != null)
            {
                if (Clone.Set.Type == LorvaTo.Domain.Data.AbstractSet.SetType.BuildingSet)
                {
                    // A full BuildingSet is cloned directly. A common-only set is loaded as a
                    // BuildingSet by its key when a session is given, and is otherwise cloned as
                    // it is.
                    if (Clone.Set is LorvaTo.Domain.Data.BuildingSet)
                    {
                        Clone.Set = ((LorvaTo.Domain.Data.BuildingSet)Clone.Set).CloneForSerialisation(false, session);
                    }
                    else
                    {
                        if (session != null) {
                            Clone.Set = session.Get<LorvaTo.Domain.Data.BuildingSet>(Clone.Set.pkId).CloneForSerialisation(false, session);
                        } else {
                            Clone.Set = Clone.Set.CloneForSerialisation();
                        }
                    }
                }
                else
                {
                    Clone.Set			= Clone.Set.CloneForSerialisation();
                }
            }
			return Clone;
		}
		#endregion
		
    }
}
