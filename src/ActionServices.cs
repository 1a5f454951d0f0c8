/*
 * Service endpoints that each take one request object, get their target object through a
 * base-class helper (basePost or doPost) and run one SDK operation on it. The operations are
 * closing or reopening a record, promoting a revision, moving a classification, completing or
 * inserting actions, checking out, setting the assignee, raising requests, and setting labels or
 * field usage. Each service implementing IMainObjectActionService states in SupportedTrimTypes the
 * single object type it works on, and doPost<T> passes the resolved object into the lambda as that
 * type. Checks on request fields are made inside the lambdas, so a missing parameter is thrown
 * from within doPost.
 */
using System;
using System.Collections.Generic;
using IXVEVO.GARROLOR.SDK;
using ServiceStack;
using IXVEVO.GARROLOR.ServiceModel;
using System.Security;
using IXVEVO.GARROLOR.ServiceAPI.Model;
using TrimDateTime = IXVEVO.GARROLOR.SDK.TrimDateTime;
using Location = IXVEVO.GARROLOR.SDK.Location;
using ActionDef = IXVEVO.GARROLOR.SDK.ActionDef;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Classification = IXVEVO.GARROLOR.SDK.Classification;
using ProductFeatures = IXVEVO.GARROLOR.SDK.ProductFeatures;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;
using Request = IXVEVO.GARROLOR.SDK.Request;
using RequestPriority = IXVEVO.GARROLOR.SDK.RequestPriority;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Has only the parameterless constructor, so it carries no message of its own beyond the base
    /// default.
    /// </summary>
    public class WarningException: ApplicationException
        {
        public WarningException() : base() { }
        }
    /// <summary>
    /// basePost supplies the record and a log file path. The close options copy the request's flags
    /// across one to one.
    /// </summary>
    public class CloseRecordService : BaseRecordOpenService
    {

 
        public object Post(CloseRecord request)
        {

            // The close date is converted using this service's Database. The log path comes from
            // basePost, not from the request.
            return basePost(request, (record, logPath) =>
            {
                //ok - we can now close it

                return record.CloseRecord(new CloseRecordOptions()
                {
                    ContinueOnError = request.continueOnError,
                    EncloseContents = request.encloseContents,
                    FinalizeContents = request.finalizeContents,
                    LogErrorsOnly = request.logErrorsOnly,
                    LogFileName = logPath,
                    PurgeContentRevisions = request.purgeContentRevisions,
                    SpecificCloseDate = request.SpecificCloseDate.ToTrimDateTime(Database)
                });
            }
            );
        }
    }

    /// <summary>
    /// Follows the same pattern as CloseRecordService, but passes only the error and logging
    /// options that reopening takes.
    /// </summary>
    public class ReopenRecordService : BaseRecordOpenService
    {
        public object Post(ReopenRecord request)
        {

            return basePost(request, (record, logPath) =>
            {
                //ok - we can now reopen it

                return record.ReopenRecord(new ReopenRecordOptions()
                {
                    ContinueOnError = request.continueOnError,
                    LogErrorsOnly = request.logErrorsOnly,
                    LogFileName = logPath
                });
            }
            );
        }
    }

    /// <summary>
    /// Promotes one revision of a record, found by its URI among the record's child revisions.
    /// </summary>
    public class PromoteRevisionService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { SDK.BaseObjectTypes.Record }; }
        }

        public object Post(IXVEVO.GARROLOR.ServiceModel.PromoteRevision request)
        {
            //Get the record object...
            return doPost<SDK.Record>(request, (record) =>
            {
                // The cast uses as, so a child that is not a RecordRevision becomes null here, as
                // does a null lookup result.
                var revision = record.ChildRevisions.FindChildByUri(request.RevisionUri) as RecordRevision;
                if (revision != null)
                {
                    revision.Promote();
                }
                else
                {
                    // Every null revision is reported with the cannot-promote-base-revision
                    // message, whatever made the lookup fail.
                    throw new SDK.TrimException(TrimApplicationBase.GetMessage(MessageIds.kCannotPromoteBaseRevision));
                }
            });
        }
    }

    /// <summary>
    /// Moves a classification under a new parent named in the request.
    /// </summary>
    public class MoveClassificationService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { SDK.BaseObjectTypes.Classification }; }
        }
        public object Post(IXVEVO.GARROLOR.ServiceModel.MoveClassification request)
        {
            //Get the record object...
            return doPost<SDK.Classification>(request, (classification) =>
            {
                // newParent is checked before the classification, so a request with no parent
                // fails even when the classification did not resolve.
                if (request.newParent == null)
                {
                    throw new ParameterRequiredException (TrimApplicationBase.GetMessage(Database, MessageIds.kNewParentRequired));
                    }
                // A null classification skips the move without any error.
                if (classification != null)
                {
                    // The new parent is cast with as, so an object that is found but is not a
                    // Classification reaches MoveClassification as null.
                    classification.MoveClassification(request.newParent.FindTrimObject(Database) as Classification, request.updateAssociatedRecordNumbers);
                }
            });
        }
    }

    /// <summary>
    /// Completes the current action, all actions or one named action on a record, as the request's
    /// Complete value chooses.
    /// </summary>
    public class CompleteActionsService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { SDK.BaseObjectTypes.Record }; }
        }

        public object Post(IXVEVO.GARROLOR.ServiceModel.CompleteActions request)
        {
            //Get the record object...
            return doPost<SDK.Record>(request, (record) =>
            {

                // A Complete value that matches no case leaves the record unchanged.
                switch (request.Complete)
                {

                    case ServiceModel.ActionToComplete.CurrentIncomplete:
                        record.CompleteCurrentAction();
                        break;
                    case ServiceModel.ActionToComplete.All:
                        record.CompleteAllActions();
                        break;
                    case ServiceModel.ActionToComplete.Specific:
                        {
                            // A RecordActionUri of zero counts as no action given.
                            if (request.RecordActionUri == 0)
                                throw new ParameterRequiredException (nameof(request.RecordActionUri));
                            // When a completion date object is present, the overload taking a date
                            // and CompletePrevious is used. Otherwise the one-argument overload
                            // runs and CompletePrevious is ignored.
                            if (request.CompletionDate != null)
                            {
                                // Defaults to the server's local current time. This default is
                                // kept when the date object is present but holds no DateTime.
                                TrimDateTime td = DatabaseManager.ToTrimDateTime (DateTime.Now);
                                if (request.CompletionDate.DateTime.HasValue)
                                    {
                                        td = DatabaseManager.ToTrimDateTime (request.CompletionDate.DateTime.Value);
                                    }
                                record.CompleteAction(request.RecordActionUri, td, request.CompletePrevious);
                            }
                            else
                            {
                                record.CompleteAction(request.RecordActionUri);
                            }
                            break;
                        }
                }
            });
        }
    }

    /// <summary>
    /// Inserts an action definition into a record's actions, assigned to a given location or to the
    /// current user.
    /// </summary>
    public class AttachActionService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { SDK.BaseObjectTypes.Record }; }
        }

        public object Post(IXVEVO.GARROLOR.ServiceModel.AttachAction request)
        {
            //Get the record object...
            return doPost<SDK.Record>(request, (record) =>
            {
                if (request.ActionToAttach == null)
                {
                    throw new ParameterRequiredException(TrimApplicationBase.GetMessage(Database, MessageIds.kActionToInsertRequired));
                }
                // The cast uses as, so a reference to an object that is not an ActionDef passes
                // null on to InsertAction.
                var actionDef = request.ActionToAttach.FindTrimObject (Database) as ActionDef;

                Location assignee = Database.CurrentUser;
                // No new assignee given leaves the current user as assignee; a failed lookup of
                // the one given fails the call.
                if (request.NewAssignee != null)
                {
                    assignee = request.NewAssignee.FindTrimObject (Database) as Location;
                }

                object parsedObj;
                // If the schedule start date converts to SDK form, the action is scheduled from
                // that date, and InsertPos and RecordActionUri are not used.
                if (DatabaseManager.ToSDKFormat(request.ScheduleStartDate, out parsedObj))
                {
                    record.InsertAction(actionDef, assignee, request.AssigneeOption, parsedObj as TrimDateTime);
                }
                else
                {

                    // Without a usable start date, a zero RecordActionUri inserts by InsertPos
                    // alone. A nonzero one is passed along with InsertPos.
                    if (request.RecordActionUri == 0)
                    {
                        record.InsertAction(actionDef, assignee, request.AssigneeOption, request.InsertPos);
                    }
                    else
                    {
                        record.InsertAction(actionDef, assignee, request.AssigneeOption, request.RecordActionUri, request.InsertPos);
                    }
                }

            });
        }
    }

    /// <summary>
    /// Checks out a record through GetDocument, passing the request's comments and the path under
    /// which to save the checkout.
    /// </summary>
    public class CheckoutService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { SDK.BaseObjectTypes.Record }; }
        }
        public object Post(IXVEVO.GARROLOR.ServiceModel.Checkout request)
        {
            //Get the record object...
            return doPost<SDK.Record>(request, (record) =>
            {
                // The first argument is null and the second is true; only the comments and save
                // path come from the request.
                record.GetDocument(null, true, request.Comments, request.SaveCheckoutPathAs);
            });
        }
    }

    /// <summary>
    /// Undoes a record's checkout using the request's comments.
    /// </summary>
    public class UndoCheckoutService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { SDK.BaseObjectTypes.Record }; }
        }
        public object Post(IXVEVO.GARROLOR.ServiceModel.UndoCheckout request)
        {
            //Get the record object...
            return doPost<SDK.Record>(request, (record) =>
            {
                // For a record that is not checked out, the call does nothing and throws nothing.
                if (record.IsCheckedOut)
                {
                    record.UndoCheckout(request.Comments);
                }
            });
        }
    }

    /// <summary>
    /// Sets a record's current location: missing, at home, a named location, or the earliest
    /// requestor.
    /// </summary>
    public class SetAssigneeService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { SDK.BaseObjectTypes.Record }; }
        }

        /// <summary>
        /// A clear input gives a cleared TrimDateTime. Any other input is converted from its
        /// DateTime value, which must then have a value.
        /// </summary>
        private TrimDateTime parseDueForReturn(ServiceModel.TrimDateTime fromDate)
        {
            TrimDateTime dueforReturn = new TrimDateTime();
            if (fromDate.IsClear)
            {
                dueforReturn.Clear();
            }
            else
            {
                dueforReturn = DatabaseManager.ToTrimDateTime(fromDate.DateTime.Value);
            }
            return dueforReturn;
        }

        /// <summary>
        /// Picks one of three SetAssignee overloads. If an actual change time is set and not clear,
        /// a due date (a new blank TrimDateTime when none was sent) and that time are passed.
        /// Otherwise the due date alone is passed when one was sent; otherwise only the assignee.
        /// </summary>
        private void setAtLocation(SetAssignee request, SDK.Record record, Location assignee)
        {
            if (request.ActualTimeChangeOccurred != null && !request.ActualTimeChangeOccurred.IsClear)
            {
                var dueForReturn = new TrimDateTime();
                if (request.DueForReturnByDate == null)
                {
                    dueForReturn = new TrimDateTime();
                }
                else
                {
                    dueForReturn = parseDueForReturn(request.DueForReturnByDate);
                }
                record.SetAssignee(assignee, dueForReturn,
                    DatabaseManager.ToTrimDateTime(request.ActualTimeChangeOccurred.DateTime.Value));
            }
            else
            {
                if (request.DueForReturnByDate != null)
                {
                    record.SetAssignee(assignee, parseDueForReturn(request.DueForReturnByDate));
                }
                else
                {
                    record.SetAssignee(assignee);
                    // Only the assignee-only path verifies the record afterwards, and a failed
                    // check is written to the console rather than thrown.
                    if (!record.Verify(true))
                    {
                        Console.WriteLine(record.ErrorMessage);
                    }
                }
            }
        }

        public object Post(IXVEVO.GARROLOR.ServiceModel.SetAssignee request)
        {
            //Get the record object...
            return doPost<SDK.Record>(request, (record) =>
            {
                // An AssigneeType that matches no case leaves the record unchanged.
                switch (request.AssigneeType)
                {
                    case AssigneeType.Missing:
                        record.SetCurrentLocationAsMissing();
                        break;
                    case AssigneeType.Home:
                        record.SetCurrentLocationAtHome();
                        break;
                    case AssigneeType.OtherLocation:
                        {
                            if (request.NewAssignee == null)
                            {
                                throw new ParameterRequiredException(TrimApplicationBase.GetMessage(Database,
                                    MessageIds.kLocationToSetAsAssigneeRequired));
                            }
                            // The cast uses as, so a reference to something that is not a Location
                            // reaches setAtLocation as a null assignee.
                            var assignee = request.NewAssignee.FindTrimObject(Database) as Location;
                            setAtLocation(request, record, assignee);
                            break;
                        }
                    case AssigneeType.RequesterClassified:
                        {
                            // The earliest requestor becomes the assignee. Having none at all is
                            // reported with the no-requestor message.
                            var assignee = DatabaseManager.EarliestRequestor(record);
                            if (assignee == null)
                                throw new ApplicationException(TrimApplicationBase.GetMessage(Database,
                                    MessageIds.kNoRequestorForThisClassification));
                            setAtLocation(request, record, assignee);
                            break;
                        }
                }
            });
        }
    }

    /// <summary>
    /// Raises a request against a record. The feature settings decide between a fully configurable
    /// request and a fixed high-priority record request.
    /// </summary>
    public class RequestRecordService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { SDK.BaseObjectTypes.Record }; }
        }

        public object Post(IXVEVO.GARROLOR.ServiceModel.RequestRecord request)
        {

            //Get the record object...

            return doPost<SDK.Record>(request, (record) =>
            {
                // Enhanced request management wins over advanced-security download when both are
                // on; with neither on, the request is made from the body as well.
                if (Database.IsProductFeatureActivated(ProductFeatures.EnhancedRequestManagement)
                    || !Database.IsProductFeatureActivated(ProductFeatures.DownloadDocumentUnderAdvancedSecurity))
                {
                    RequestPriority priority = request.Priority;

                    Request req;
                    // Every case builds a Request around this record. A type outside the five
                    // cases is reported as a missing RequestType parameter.
                    switch (request.RequestType)
                    {
                        case ServiceModel.RequestTypes.RequestRecord:
                            req = new Request(SDK.RequestTypes.RequestRecord, record, priority);
                            if (request.Requestor != null)
                            {
                                req.Requestor = request.Requestor.FindTrimObject (Database) as Location;
                            }
                            break;
                        case ServiceModel.RequestTypes.MailRecord:
                            req = new Request(SDK.RequestTypes.MailRecord, record, priority);
                            if (request.Requestor != null)
                            {
                                req.Requestor = request.Requestor.FindTrimObject (Database) as Location;
                            }
                            break;
                        case ServiceModel.RequestTypes.TransferCustody:
                            // Custody transfer is recurring, so a zero frequency or a missing end
                            // date is rejected before the Request is built. Priority is set
                            // afterwards because this constructor takes none.
                            if (request.Frequency == 0) throw new ParameterRequiredException (PropertyIds.RequestFrequencyNumber);
                            if (request.EndDate == null) throw new ParameterRequiredException (PropertyIds.RequestRangeEndDate);

                            req = new Request(record, request.FrequencyType, request.Frequency, DatabaseManager.ToTrimDateTime(request.EndDate.DateTime.Value));
                            req.Priority = priority;
                            if (request.Requestor != null)
                            {
                                req.Requestor = request.Requestor.FindTrimObject (Database) as Location;
                            }
                            break;
                        case ServiceModel.RequestTypes.Service:
                            // This check's error carries the caption of the property's
                            // PropertyDef, where the other checks pass the property id.
                            if (request.ServiceLocation == null) throw new ParameterRequiredException(new PropertyDef(PropertyIds.RequestServiceLocation, Database).Caption);
                            req = new Request(SDK.RequestTypes.Service, record, priority);
                            req.ServiceLocation = request.ServiceLocation.FindTrimObject (Database) as Location;
                            break;
                        case ServiceModel.RequestTypes.RetrievalRequest:
                            req = new Request(SDK.RequestTypes.RetrievalRequest, record, priority);
                            break;
                        default:
                            throw new ParameterRequiredException (PropertyIds.RequestType);
                    }

                    // Notes replace any existing notes, and only when the request's notes are
                    // non-empty.
                    var notes = request.Notes;
                    if (!String.IsNullOrEmpty(notes))
                    {
                        req.SetNotes(notes, SDK.NotesUpdateType.Replace);
                    }
                    // A due date is set only when one is present and not clear.
                    if (request.DateRequired != null && !request.DateRequired.IsClear)
                    {
                        TrimDateTime dueDate = new TrimDateTime();
                        if (request.DateRequired.IsClear)
                        {
                            dueDate.Clear();
                        }
                        else
                        {
                            dueDate = DatabaseManager.ToTrimDateTime(request.DateRequired.DateTime.Value);
                        }
                        req.DueDate = dueDate;
                    }
                    // Nothing is stored until Save, which runs once the request object is fully
                    // built.
                    req.Save();
                }
                else
                {
                    // Ignores the request type, priority, notes and due date, and always raises a
                    // high-priority record request with the optional requestor.
                    var req = new Request(SDK.RequestTypes.RequestRecord, record, RequestPriority.High);
                    if (request.Requestor != null)
                    {
                        req.Requestor = request.Requestor.FindTrimObject (Database) as Location;
                    }
                    req.Save();
                }
            }
            );
        }
    }

    /// <summary>
    /// The base class resolves the record and label and calls changeUserLabel; this subclass applies
    /// the label.
    /// </summary>
    public class SetUserLabelService : UserLabelServiceBase
    {
        /// <summary>
        /// Attaches the label that the base class resolved to the record it resolved.
        /// </summary>
        protected override void changeUserLabel (ITrimLabels record, SDK.UserLabel label)
        {
            record.ApplyUserLabel(label);
        }
        public object Post (SetUserLabel request)
        {
            return DoPost (request);
        }
    }

    /// <summary>
    /// Mirror of SetUserLabelService that detaches the label instead of applying it.
    /// </summary>
    public class RemoveUserLabelService : UserLabelServiceBase
        {
        protected override void changeUserLabel (ITrimLabels record, SDK.UserLabel label)
            {
            record.DetachUserLabel(label);
            }
        public object Post (RemoveUserLabel request)
            {
            return DoPost (request);
            }
        }

    /// <summary>
    /// Switches on the usage the request names for a field definition.
    /// </summary>
    public class SetIsUsedForService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { SDK.BaseObjectTypes.FieldDefinition }; }
        }

        public object Post(SetIsUsedFor request)
        {

            return doPost<SDK.FieldDefinition>(request, (fieldDef) =>
            {
                // The request's own IsUsedFor does the work, given the resolved definition and
                // true for turnUsageOn.
                request.IsUsedFor(fieldDef, turnUsageOn:true);
            }
            );
        }
    }

}
