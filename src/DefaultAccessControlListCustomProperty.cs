/*
 * Exposes the default access control list of record types and classifications as a property that
 * takes no request parameters. Reads and writes both cast the object to ITrimAccessControlDefault
 * and use its DefaultAccessControlList member.
 */
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{

    public class DefaultAccessControlListCustomProperty : AccessControlCustomProperty
    {

        public override string PropertyName
        {
            get { return "DefaultAccessControlList"; }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo is RecordType || tmo is Classification;
        }

        public override System.Type Parameters
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the list held by the object; setAccessControl below assigns to the same member.
        /// </summary>
        protected override TrimAccessControlList getAccessControl(TrimObject tmo)
        {
            ITrimAccessControlDefault itrimobject = tmo as ITrimAccessControlDefault;
            return itrimobject.DefaultAccessControlList;
        }

        protected override void setAccessControl(TrimObject tmo, TrimAccessControlList acl)
        {
            ITrimAccessControlDefault itrimobject = tmo as ITrimAccessControlDefault;
            itrimobject.DefaultAccessControlList = acl;
        }
    }
}
