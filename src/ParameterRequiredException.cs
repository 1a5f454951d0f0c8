/*
 * Argument exception naming a missing parameter, given either as free text or as a property id's
 * enum name. Its text comes from the application's parameter-requirement message.
 */
using System;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
    public class ParameterRequiredException : ArgumentException
    {
        string _parameterName;

        public ParameterRequiredException(string parameterName)
        {
            _parameterName = parameterName;
        }

        public ParameterRequiredException(PropertyIds propId)
        {
            _parameterName = propId.ToString();
        }

        public override string Message
        {
            get
            {
                if (_parameterName != null) return TrimApplicationBase.GetMessage(MessageIds.SdkObjParameterRequirement, _parameterName);
                // Reached only when the string constructor was given a null name.
                return base.Message;
            }
        }
    }
}
