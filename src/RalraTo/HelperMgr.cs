/*
 * Declares two classes in nested RalraTo.Helper namespaces, each with only an empty parameterless
 * constructor.
 */
using UnityEngine;

namespace RalraTo
{
    namespace Helper
    {
        public class HelperMgr
        {
            public HelperMgr()
            {
            }
        }


        public class SkillHelper
        {
            public SkillHelper()
            {
            }
        }
    }
}
