/*
 * Represents a selection covering a whole set. Its copy constructor and Update accept only a
 * selection of the same Type. CloneForSerialisation builds a shallow copy and then replaces its
 * owner and set with their own serialisation clones.
 */
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Selection;
using MELLAZO.LorvaTo.Domain.Data;
using System;
using NHibernate;

namespace MELLAZO.LorvaTo.Domain.Selection
{
    [Serializable]
    public class SelectAllSelection : Selection
    {
        protected SelectAllSelection() : base() { }

        public SelectAllSelection(ModelOwner owner, AbstractSet set) : base(owner, set) { }

        public SelectAllSelection(SelectAllSelection selectAllSelection)
        {
            Update(selectAllSelection);
        }

        public override void Update(Selection param)
        {
            base.Update(param);
            // The type check runs after base.Update, so the base state has already been copied
            // when a mismatched selection throws.
            if (param.Type != Type)
            {
                throw new Exception("Invalid type");
            }
        }

        public override Selection CloneForSerialisation(ISession session)
        {

            // Construct a new shallow selection using a copy constructor
            SelectAllSelection selection = new SelectAllSelection(this);

            // The shallow copy shares the original's owner and set, so each present one is swapped
            // for its clone.
            if (selection.Owner != null)
            {
                // Perform a clone on the owner 
                selection.Owner = selection.Owner.CloneForSerialisation();
            }

            if (selection.Set != null)
            {
                // Only an all-buildings selection holding a BuildingSet uses the session-aware
                // clone with true; every other set uses its plain clone.
                if (Type == SelectionType.AllBuildingsSelection && selection.Set is BuildingSet)
                {
                    selection.Set = ((BuildingSet)selection.Set).CloneForSerialisation(true, session);
                }
                else
                {
                    // Perform a clone on the set
                    selection.Set = selection.Set.CloneForSerialisation();
                }
            }
            return selection;
        }
    }
}
