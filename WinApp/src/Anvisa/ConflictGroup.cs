/*
 * Groups a list of ConflictInfo entries under a free-text description. The list has no setter but
 * is returned directly, so callers add or remove entries on that same instance.
 */
using System.Collections.Generic;

namespace WinApp.Anvisa
{
    public class ConflictGroup
    {
        private List<ConflictInfo> conflicts = new List<ConflictInfo>();
        private string description;

        public List<ConflictInfo> Conflicts
        {
            get
            {
                return conflicts;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }
    }
}
