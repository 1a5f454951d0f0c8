/*
 * Copies the filled-in values of a request model onto an SDK property set and runs action requests
 * attached to an object through the ServiceStack service controller. updateProperties walks the
 * request's serializable properties by reflection and records each touched name on _searchRequest.
 * Each value is either written straight through a writeable property definition from the database
 * manager or queued for a custom property converter, which runs after the standard properties.
 * After each write the SDK object's Error is turned into ResponseErrors, so the returned
 * ResponseStatus carries warnings rather than failures. activeField and _saveButDoNotContinue are
 * protected state that updateProperties leaves set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using ServiceStack.Logging;
using System.Net;
using ServiceStack.Web;


namespace IXVEVO.GARROLOR.Service
{
    public class BaseTrimObjectUpdater 
    {
        protected ITrimDatabaseManager _trimDatabaseManager;
        /// <summary>
        /// When set, each property name that updateProperties writes is added to its Properties
        /// list through addReturnProperty; while it is null, nothing is recorded.
        /// </summary>
        protected TrimMainObjectSearch _searchRequest;
        /// <summary>
        /// Name of the property updateProperties is working on; if a write throws, it still holds
        /// that name.
        /// </summary>
        protected string activeField;
        protected ILog Log;
        /// <summary>
        /// Set by updateProperties when a custom property update throws WarningException; nothing
        /// in this class clears it again.
        /// </summary>
        protected bool _saveButDoNotContinue = false;

        public BaseTrimObjectUpdater(ITrimDatabaseManager trimDatabaseManager)
        {
            _trimDatabaseManager = trimDatabaseManager;
            // The logger is named after this base type, so subclasses log under the same name.
            Log = ServiceStack.Logging.LogManager.GetLogger(typeof(BaseTrimObjectUpdater));
        }

        /// <summary>
        /// Adds propName to the search request's Properties only if absent, creating the list with
        /// that single name when it is null; with no search request it does nothing.
        /// </summary>
        protected void addReturnProperty(string propName)
        {
            if (_searchRequest != null)
            {
                if (_searchRequest.Properties != null)
                {
                    if (!_searchRequest.Properties.Contains(propName))
                    {
                        _searchRequest.Properties.Add(propName);
                    }
                }
                else
                {
                    _searchRequest.Properties = new List<string>(new string[] { propName });
                }
            }
        }

        /// <summary>
        /// Returns true only for a custom property that PropertyFactory finds and that is not
        /// read-only. A read-only match returns false but leaves converter set, and a null tmo
        /// returns false with converter null; in both cases updateProperties falls back to the
        /// standard property definition path.
        /// </summary>
        bool fetchCustomProperty(SDK.TrimObject tmo, string propName, out BaseCustomProperty converter)
        {
            converter = null;
            if (tmo != null && PropertyFactory.FindCustomProperty(tmo, propName, out converter))
            {
                if (!converter.ReadOnly)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Runs each action request in turn after filling in defaults: an Unknown TrimType takes
        /// trimType, and BaseMainObjectMethod actions get the warning callback and, when
        /// parentObject is given, its Uri and type as their parent. Only actions whose type then
        /// equals trimType are executed; the others are skipped silently. A null list does nothing.
        /// </summary>
        protected void callActions(IEnumerable<IMainObjectActionRequest> actionsToCall, BaseObjectTypes trimType, IRequest requestContext, SDK.TrimObject tmo, Action addWarnings, SDK.TrimMainObject parentObject = null)
        {
            if (actionsToCall != null)
            {
                foreach (IMainObjectActionRequest actionToCall in actionsToCall)
                {
                    if (actionToCall.TrimType == BaseObjectTypes.Unknown)
                        actionToCall.TrimType = trimType;
                    if (actionToCall is BaseMainObjectMethod)
                    {
                        (actionToCall as BaseMainObjectMethod).SetWarnings = addWarnings;
                        if (parentObject != null)
                        {
                            (actionToCall as BaseMainObjectMethod).ParentId = parentObject.Uri.ToString();
                            (actionToCall as BaseMainObjectMethod).ParentTrimType = (BaseObjectTypes)parentObject.TrimType;
                        }
                    }
                    if (actionToCall.TrimType == trimType)
                    {
                        // An action without an Id is bound to tmo itself instead of being looked
                        // up by Id.
                        if (string.IsNullOrEmpty(actionToCall.Id))
                        {
                            actionToCall.setMainObject(tmo);
                        }
                        // The request context is passed through when present; a null context uses
                        // the overload without one.
                        var suppressResponse = requestContext == null ? ServiceStack.HostContext.ServiceController.Execute(actionToCall) : ServiceStack.HostContext.ServiceController.Execute(actionToCall, requestContext);
                        // An error response stops the loop: it is rethrown as an HttpError, and
                        // the initializer replaces the status code taken from the response with
                        // BadRequest, so the caller sees 400 with the action type name as error
                        // code.
                        if (suppressResponse is IHttpError)
                        {
                            throw new HttpError(suppressResponse, (int)(suppressResponse as IHttpError).StatusCode, actionToCall.GetType().Name, (suppressResponse as IHttpError).Message, suppressResponse as Exception) { ErrorCode = actionToCall.GetType().Name, StatusCode = System.Net.HttpStatusCode.BadRequest };
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Gathers each property marked MainActionRouteAttribute whose value is an
        /// IMainObjectActionRequest into ActionsToCall, creating the list on first use. Null or
        /// other values are skipped, and nothing checks for entries already present, so a second
        /// call appends the same actions again.
        /// </summary>
        protected void setActions(TrimObject trimObject)
        {
            foreach (PropertyInfo prop in trimObject.GetType().GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(MainActionRouteAttribute))))
            {
                if ((prop.GetValue(trimObject, null) as IMainObjectActionRequest) != null)
                {
                    if (trimObject.ActionsToCall == null)
                        trimObject.ActionsToCall = new List<IMainObjectActionRequest>();
                    trimObject.ActionsToCall.Add((prop.GetValue(trimObject, null) as IMainObjectActionRequest));
                }
            }
        }

        /// <summary>
        /// Adds one ResponseError for an SDK exception that is bad or carries warnings; null, or a
        /// Good exception without a warning, adds nothing. responseStatus must not be null, and its
        /// Errors list is created on first use.
        /// </summary>
        protected void setWarningEx(ResponseStatus responseStatus, SDK.TrimException ex, SDK.PropertyIds propId = 0, string propName = null)
        {
            if (ex == null || (ex.Good && !ex.Warning))
                return;

            if (responseStatus.Errors == null)
                responseStatus.Errors = new List<ResponseError>();

            SDK.TrimException tex = ex;
            // An exception whose message is already listed is skipped, so calling this after every
            // property write does not repeat the same message.
            if (responseStatus.Errors.Where(er => er.Message == tex.Message).Count() == 0)
            {
                Dictionary<string, string> meta = new Dictionary<string, string>();
                meta.Add("Bad", tex.Bad.ToString());

                List<string> strings = new List<string>();
                // Collects the error code of each warning; for example warnings with codes 12 and
                // 34 give WarningCodes "12,34", and no warnings give an empty string.
                for (uint i = 0; i < tex.warningsCount(); i++)
                {
                    strings.Add(string.Format("{0}", tex.getOneWarning(i).ErrorCode));
                }
                
                meta.Add("WarningCodes", strings.Join(","));
                var er = new ResponseError
                {
                    ErrorCode = string.Format("{0}", tex.ErrorCode),
                    Message = tex.Message,
                    Meta = meta
                };

                // The field name prefers propName, falls back to the text form of propId, and
                // stays unset when neither is given.
                if (propName != null)
                    er.FieldName = propName;
                else if (propId != 0)
                    er.FieldName = string.Format("{0}", propId);

                responseStatus.Errors.Add(er);
            }
        }
        /// <summary>
        /// Reports the warning state held in tmo.Error; tmo must not be null.
        /// </summary>
        protected void setWarning(ResponseStatus responseStatus, IXVEVO.GARROLOR.SDK.TrimMainObject tmo, SDK.PropertyIds propId = 0, string propName = null)
        {
            setWarningEx(responseStatus, tmo.Error, propId, propName);
        }

        /// <summary>
        /// Writes every non-null request property to propertySet and returns a ResponseStatus
        /// holding only the warnings gathered on the way; errors raised by the SDK or the database
        /// manager propagate instead of being collected. trimType names the SDK type used to look
        /// up writeable property definitions.
        /// </summary>
        protected ResponseStatus updateProperties(PropertySet request, IXVEVO.GARROLOR.SDK.TrimPropertySet propertySet, string trimType, IRequest requestContext)
        {
            ResponseStatus result = new ResponseStatus();
            // Number, child and record patterns are copied before the general loop; propertySet is
            // assumed to be the matching SDK RecordType or Classification.
            if (request is RecordType)
            {
                if ((request as RecordType).NumberPattern != null)
                {
                    (propertySet as IXVEVO.GARROLOR.SDK.RecordType).NumberPattern = (string)(request as RecordType).NumberPattern;
                }
            }
            else if (request is Classification)
            {

                if ((request as Classification).ChildPattern != null)
                {
                    (propertySet as IXVEVO.GARROLOR.SDK.Classification).ChildPattern = (string)(request as Classification).ChildPattern;
                }
                if ((request as Classification).RecordPattern != null)
                {
                    (propertySet as IXVEVO.GARROLOR.SDK.Classification).RecordPattern = (string)(request as Classification).RecordPattern;
                }
                    
            }


            // Custom property values are only collected in this loop and applied afterwards, so
            // they run after every standard property has been set.
            Dictionary<IXVEVO.GARROLOR.Service.BaseCustomProperty, object> customPropertyUpdater = new Dictionary<IXVEVO.GARROLOR.Service.BaseCustomProperty, object>();

            foreach (PropertyInfo prop in request.GetType().GetSerializableProperties())
            {
                // Action-property members and null values are skipped, so only values the caller
                // supplied are written.
                if (!prop.HasAttribute<MainObjectActionPropertyAttribute>() && prop.GetValue(request, null) != null)
                {
                    string propName = prop.Name;
                    activeField = propName;
                    // A DataMember name overrides the CLR property name, both for the lookup and
                    // for the returned property list.
                    DataMemberAttribute dataMemberAttribute = prop.GetCustomAttribute<System.Runtime.Serialization.DataMemberAttribute>(false);
                    if (dataMemberAttribute != null && !string.IsNullOrEmpty(dataMemberAttribute.Name))
                        propName = dataMemberAttribute.Name;
                        
                    addReturnProperty(propName);
                    BaseCustomProperty customProperty;
                    if (!fetchCustomProperty(propertySet as SDK.TrimObject, propName, out customProperty))
                    {
                        IXVEVO.GARROLOR.SDK.PropertyDef propDef;
                        // Names with no writeable definition for this type are dropped without a
                        // warning.
                        if (_trimDatabaseManager.TryMakeWriteablePropertyDef(trimType, propName, out propDef))
                        {
                            // ResetOverridenClassPatterns is never written through this path.
                            if (propDef.Id != SDK.PropertyIds.ResetOverridenClassPatterns)
                            {
                                object value = _trimDatabaseManager.GetPropertyValue(request, prop);

                                propertySet.SetProperty(propDef.Id, value);
                                // Warnings are read right after each write so they carry this
                                // property's id as the field name.
                                if (propertySet is SDK.TrimMainObject)
                                    setWarning(result, propertySet as SDK.TrimMainObject, propDef.Id);
                            }
                        };
                    }
                    else if (customProperty != null)
                    {
                        // The converter gets the request context before it is queued; its value is
                        // read here but applied only in the second loop.
                        customProperty.SetRequestContext(requestContext);
                        customPropertyUpdater.Add(customProperty, request.GetPropertyOrFieldValue(prop));
                    
                    }
                }
            }

            // OrderBy is stable, so the data entry form definition moves to the front while the
            // other custom properties keep the order they were found in.
            foreach (var propUpdate in customPropertyUpdater.OrderBy(cp =>
            {
                //we need to worry about if the form is setting as this may require the further actions to be done afterwards
                if (cp.Key.PropertyName.Equals("dataentryformdefinition", StringComparison.OrdinalIgnoreCase))
                    return 0;
                return 1;
            }))
            {
                // Kept current so warnings below and any exception leave the converter's property
                // name behind.
                activeField = propUpdate.Key.PropertyName;
                try
                {
                    propUpdate.Key.updateProperty(propertySet as SDK.TrimObject, propUpdate.Value, request);
                    if (propertySet is SDK.TrimMainObject)
                        setWarning(result, propertySet as SDK.TrimMainObject, propName: activeField);
                }
                catch (WarningException)
                {
                   // A WarningException from a converter is swallowed: the flag is set, no
                   // ResponseError is added, and the remaining custom properties still run. Any
                   // other exception propagates and stops the update.
                   _saveButDoNotContinue = true;
                }                
            }


            return result;
        }
    }
}
