namespace IXVEVO.GARROLOR.Framework.Services
{
    /// <summary>
    /// The service's own message texts. Placeholders {0}, {1} are filled by the callers with
    /// string.Format.
    /// </summary>
    public static class Strings
    {
        /// <summary>{0}: the request type's name, {1}: the object's error message.</summary>
        public const string Error_Error_In = "Error in {0}: {1}";

        /// <summary>{0}: the object type that was asked for.</summary>
        public const string Error_FileNotFound = "{0} not found.";

        /// <summary>{0}: the field's name, {1}: the error message.</summary>
        public const string Error_Parameter = "Invalid value for {0}: {1}";

        /// <summary>{0}: the name of the parameter that could not be read.</summary>
        public const string Error_Unable_To_Parse = "Unable to parse the parameter {0}.";

        /// <summary>{0}: the Uri or name the object was looked up by.</summary>
        public const string Error_Unable_To_Find_Object = "Unable to find the object {0}.";

        public const string Error_unable_to_make_response = "Unable to make a response for this object type.";

        /// <summary>{0}: the caption of the object type.</summary>
        public const string Error_ObjectNotSupported = "New objects of type {0} cannot be created.";

        /// <summary>{0}: the caption of the property.</summary>
        public const string Error_Setting_Property = "Error setting the property {0}.";

        /// <summary>{0}: the name of the field.</summary>
        public const string Error_DuplicateFields = "The field {0} appears more than once on the form.";

        /// <summary>{0}: the caption of the object or property required, {1}: the caption of the object it is required for.</summary>
        public const string Error_ObjectParameterRequired = "A {0} is required for a {1}.";

        public const string Error_TrimSearch_Paramaters_Must_Match = "The parameter must be the same as in the first request of this search.";
    }
}
