/*
 * Argument exception reporting that an object or a property is needed to create an object of
 * another type. Its message is built from the database captions of both.
 */
using System;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Framework.Services;

namespace IXVEVO.GARROLOR.Service
{
    public class ObjectRequiredException : ArgumentException
    {
        /// <summary>
        /// Each constructor sets exactly one of odefRequired or pdefRequired, alongside odefFor.
        /// </summary>
        ObjectDef odefRequired;
        ObjectDef odefFor;
        PropertyDef pdefRequired;

        public ObjectRequiredException(Database database, BaseObjectTypes trimTypeRequired, BaseObjectTypes trimTypeFor)
        {
            odefRequired = new ObjectDef(trimTypeRequired, database);
            odefFor = new ObjectDef(trimTypeFor, database);
        }

        public ObjectRequiredException(Database database, PropertyIds trimPropertyRequired, BaseObjectTypes trimTypeFor)
        {
            pdefRequired = new PropertyDef(trimPropertyRequired, database);
            odefFor = new ObjectDef(trimTypeFor, database);
        }

        public override string Message
        {
            get
            {
                // Both messages use the same format string, with the required caption first and
                // the target type's caption second.
                if (odefRequired != null && odefFor != null) return string.Format(Strings.Error_ObjectParameterRequired, odefRequired.Caption, odefFor.Caption);

                if (pdefRequired != null && odefFor != null) return string.Format(Strings.Error_ObjectParameterRequired, pdefRequired.Caption, odefFor.Caption);

                return base.Message;
            }
        }
    }
}
