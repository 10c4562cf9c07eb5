/*
 * Carries the result of deleting overlay prototypes back to a caller: how many were deleted and,
 * for each entry left in place, which items still reference it and how often.
 * GetNotDeleteDescriptionString renders that list as text.
 */
using System;
using System.Text;
using System.Linq;
using MelnoNo.Shared.Common_Classes;

namespace MELLAZO.LorvaTo.Interfaces.Remoting
{
    [Serializable]
    public class DeleteOverlayPrototypesReturnValue
    {
        public Pair<string, Pair<string, int>[]>[] References { get; private set; }
        public int DeleteCount { get; private set; }
        /// <summary>
        /// Counts one entry per element of References, and 0 before Init or after Init with null.
        /// </summary>
        public int NotDeleteCount
        {
            get
            {
                if (References != null)
                {
                    return References.Length;
                }
                return 0;
            }
        }

        public string GetNotDeleteDescriptionString()
        {
            if (References == null) return null;
            StringBuilder bld = new StringBuilder();
            foreach (var reference in References)
            {
                // A single referrer fits on one line, so ("A", [("B", 2)]) gives "A: B (2
                // Referenzen)"; several referrers get a header line and one indented line each.
                if (reference.value2.Length == 1)
                {
                    bld.Append(reference.value1).Append(": " + reference.value2[0].value1).Append(" (").Append(reference.value2[0].value2).AppendLine(" Referenzen)");
                }
                else
                {
                    bld.AppendLine(reference.value1);
                    foreach (var prefab in reference.value2)
                    {
                        bld.Append("\t").Append(prefab.value2).Append(" references in ").AppendLine(prefab.value1);
                    }
                }

            }
            return bld.ToString();
        }

        /// <summary>
        /// The only way to fill the object, since both setters are private.
        /// </summary>
        public void Init(Pair<string, Pair<string, int>[]>[] refs, int deleteCount)
        {
            this.References = refs;
            this.DeleteCount = deleteCount;
        }
    }

}
