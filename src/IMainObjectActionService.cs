using IXVEVO.GARROLOR.SDK;
using ServiceStack.FluentValidation;
using ServiceStack.FluentValidation.Results;
using ServiceStack.Logging;
using System.Collections.Generic;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Marker base - its useful to know that this class supports actions as marked by instrfacde
    /// </summary>
    public interface IMainObjectActionService
    {
        /// <summary>
        /// The types this action service handles.
        /// </summary>
        IEnumerable<BaseObjectTypes> SupportedTrimTypes { get; }
    }
}
