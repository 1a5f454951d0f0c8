/*
 * Exposes record and location operations as request handlers, each class pairing one request type
 * with one SDK method through the doPost helper inherited from MethodServiceBase. Each Post hands
 * doPost the request and a delegate typed to Record or Location. Where a field is required, the
 * delegate checks it first. It then resolves references with FindTrimObject and converts dates
 * with ToTrimDateTime against the base class's Database, and calls the matching method on the
 * target. SupportedTrimTypes reports the object type: Record for every class except the last four,
 * which act on Location. None of these classes declares fields of its own.
 */
using System;
using System.Collections.Generic;
using Utils;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Location = IXVEVO.GARROLOR.SDK.Location;
using Record = IXVEVO.GARROLOR.SDK.Record;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Adds the item to the recycle bin
    /// </summary>
    public class AddToRecycleBinService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>
        /// Tells callers of IMainObjectActionService that this service acts on records. The getter
        /// builds a new one-element array on each read, so changing a returned array cannot affect
        /// later reads.
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
        }

        /// <summary>
        /// Handles an AddToRecycleBin request. The delegate given to doPost receives the target as
        /// a Record and forwards request.Reason unchanged. Post returns whatever doPost returns.
        /// </summary>
        public object Post(AddToRecycleBin request)
        {
            return doPost<Record>(request, delegate(Record trimMainObject)
            {
                // If the delegate is given null, no SDK call is made. The request still completes
                // through doPost.
                if (trimMainObject != null)
                {
                    trimMainObject.AddToRecycleBin(request.Reason);
                }
            }
                );
        }

    }

    /// <summary>
    /// Restores an item from the recycle bin
    /// </summary>
    public class RestoreFromRecycleBinService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
        }

        /// <summary>
        /// The delegate reads no request fields here. Restoring needs nothing beyond the target
        /// record.
        /// </summary>
        public object Post(RestoreFromRecycleBin request)
        {
            return doPost<Record>(request, delegate(Record trimMainObject)
            {
                if (trimMainObject != null)
                {
                    trimMainObject.RestoreFromRecycleBin();
                }
            }
                );
        }

    }

    /// <summary>
    /// Notifies that the item has been shared externally
    /// </summary>
    public class NotifyExternallySharedService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
        }

        /// <summary>
        /// request.ShareDetails is passed through as received, with no null or content check at
        /// this level.
        /// </summary>
        public object Post(NotifyExternallyShared request)
        {
            return doPost<Record>(request, delegate(Record trimMainObject)
            {
                if (trimMainObject != null)
                {
                    trimMainObject.NotifyExternallyShared(request.ShareDetails);
                }
            }
                );
        }

    }

    /// <summary>
    /// Set the record as final, can remove old revisions
    /// </summary>
    public class SetAsFinalService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
        }

        /// <summary>
        /// Handles SetAsFinal by passing request.RemoveOldRevisions straight to the record's
        /// SetAsFinal. The choice of whether old revisions are removed is left entirely to that
        /// flag.
        /// </summary>
        public object Post(SetAsFinal request)
        {
            return doPost<Record>(request, delegate(Record trimMainObject)
            {
                if (trimMainObject != null)
                {
                    trimMainObject.SetAsFinal(request.RemoveOldRevisions);
                }
            }
                );
        }

    }

    /// <summary>
    /// Set the record as draft
    /// </summary>
    public class SetAsDraftService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
        }

        /// <summary>
        /// SetAsDraft takes no arguments, so only the request object itself is passed on to doPost.
        /// </summary>
        public object Post(SetAsDraft request)
        {
            return doPost<Record>(request, delegate(Record trimMainObject)
            {
                if (trimMainObject != null)
                {
                    trimMainObject.SetAsDraft();
                }
            }
                );
        }

    }

    /// <summary>
    /// Undispose a record
    /// </summary>
    public class UndisposeService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
        }

        /// <summary>
        /// request.ContinueOnError is forwarded to Undispose. This service does not catch or
        /// inspect any error itself.
        /// </summary>
        public object Post(Undispose request)
        {
           return doPost<Record>(request, delegate(Record trimMainObject)
                {
                    if (trimMainObject != null)
                    {
                        trimMainObject.Undispose(request.ContinueOnError);
                    }
                }
                );
        }

    }

    /// <summary>
    /// Dispose a record using specified method
    /// </summary>
    public class DisposeService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
        }

        /// <summary>
        /// Passes MethodOfDisposal first and ContinueOnError second, matching the parameter order
        /// of the record's Dispose. This is the record method, not IDisposable.
        /// </summary>
        public object Post(Dispose request)
        {
            return doPost<Record>(request, delegate(Record trimMainObject)
                {
                    if (trimMainObject != null)
                    {
                        trimMainObject.Dispose(request.MethodOfDisposal, request.ContinueOnError);
                    }
                }
                );
        }

    }

    /// <summary>
    /// Make a Object Active
    /// </summary>
    public class MakeActiveService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
        }

        /// <summary>
        /// Like Undispose, MakeActive forwards only the ContinueOnError flag from the request.
        /// </summary>
        public object Post(MakeActive request)
        {
            return doPost<Record>(request, delegate(Record trimMainObject)
                {
                    if (trimMainObject != null)
                    {
                        trimMainObject.MakeActive(request.ContinueOnError);
                    }
                }
                );
        }

    }

    /// <summary>
    /// Make a Object InActive
    /// </summary>
    public class MakeInactiveService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
        }

        /// <summary>
        /// Handles MakeInactive, which has two SDK overloads chosen by whether the request carries
        /// a date.
        /// </summary>
        public object Post(MakeInactive request)
        {
            return doPost<Record>(request, delegate(Record trimMainObject)
                {
                    // A null NewInactiveDate selects the one-argument overload. For example,
                    // NewInactiveDate null with ContinueOnError true runs MakeInactive(true). Any
                    // other date is first converted with ToTrimDateTime against Database, and the
                    // two-argument overload is used.
                    if (request.NewInactiveDate == null)
                       trimMainObject.MakeInactive(request.ContinueOnError);
                    else
                        trimMainObject.MakeInactive(request.NewInactiveDate.ToTrimDateTime(Database), request.ContinueOnError);
                }
                );
        }
      
    }

   /// <summary>
   /// Attaches a contact to a record
   /// </summary>
   public class AttachContactService : MethodServiceBase, IMainObjectActionService
   {
       public IEnumerable<BaseObjectTypes> SupportedTrimTypes
       {
           get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
       }

       /// <summary>
       /// Attaches a contact whose location is named in the request. The contact type and primary
       /// flag go through unchanged.
       /// </summary>
       public object Post(AttachContact request)
       {
           return doPost<Record>(request, delegate(Record trimMainObject)
                                      {
                                          // ContactLocation is required. If it is null, a
                                          // ParameterRequiredException is thrown with a message
                                          // fetched from Database by id. This check runs before
                                          // the record null check, so a missing location fails
                                          // even when the target is null.
                                          if (request.ContactLocation == null)
                                              throw new ParameterRequiredException(IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(Database, MessageIds.kMsgNoLocationToAttach));
                                          if (trimMainObject != null)
                                          {

                                              // FindTrimObject looks up the reference in Database.
                                              // The as-cast yields null if the found object is not
                                              // a Location, and AttachContact then receives that
                                              // null.
                                              trimMainObject.AttachContact(request.ContactLocation.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Location, request.AsContactType,
                                                                           request.SetAsPrimaryContact);
                                          }
                                      }
               );
       }
   }


  /// <summary>
  /// Attach a keyword to a record
  /// </summary>
  public class AttachKeywordService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Attaches one keyword to the record. The keyword reference in the request is resolved against
    /// Database before the call.
    /// </summary>
    public object Post(AttachKeyword request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
                                       {
                                         // A null KeywordToAttach throws
                                         // ParameterRequiredException with a message looked up by
                                         // id. This happens before the target is checked.
                                         if (request.KeywordToAttach == null)
                                           throw new ParameterRequiredException(IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(Database, MessageIds.kMsgNoKeywordToAttach));
                                         if (trimMainObject != null)
                                         {
                                           // The as-cast to Keyword turns a found object of
                                           // another type into null, which AttachKeyword then
                                           // receives.
                                           trimMainObject.AttachKeyword(request.KeywordToAttach.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Keyword);
                                         }
                                       }
      );
    }
  }

  /// <summary>
  /// Import a history event into a record
  /// </summary>
  public class ImportHistoryService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Imports one history event with the date, login, description, location and security-violation
    /// flag taken from the request.
    /// </summary>
    public object Post(ImportHistory request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
                                       {
                                         // HistoryLocation is the only field checked here. The
                                         // exception carries the literal field name rather than a
                                         // message looked up from Database.
                                         if (request.HistoryLocation == null)
                                           throw new ParameterRequiredException("HistoryLocation");
                                         if (trimMainObject != null)
                                         {
                                           // HistoryDate is converted with ToTrimDateTime against
                                           // Database before the call. The other fields are passed
                                           // in the order ImportHistory expects, with the resolved
                                           // location cast to Location.
                                           trimMainObject.ImportHistory(request.ActiveEventType, request.HistoryDate.ToTrimDateTime(Database), request.HistoryLogin,
                                                                        request.HistoryDescription, request.HistoryLocation.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Location,
                                                                        request.HistoryIsSecurityViolation
                                           );
                                         }
                                       }
      );
    }
  }

  /// <summary>
  /// Moves one action on a record to a new assignee. RecordActionUri selects the action, and
  /// NewAssignee supplies the location that takes it over.
  /// </summary>
  public class ReassignActionService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    public object Post(ReassignAction request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
                                       {
                                         // A null NewAssignee throws ParameterRequiredException
                                         // with a message looked up by id. This happens before the
                                         // record null check.
                                         if (request.NewAssignee == null)
                                           throw new ParameterRequiredException(IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(Database, MessageIds.kMsgNoLocationForNewAssignee));
                                         if (trimMainObject != null)
                                         {
                                           // RecordActionUri is passed as given. Whether it names
                                           // an action on this record is decided by
                                           // ReassignAction, not here.
                                           trimMainObject.ReassignAction(request.RecordActionUri, request.NewAssignee.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Location);

                                         }
                                       }
      );
    }

  }

  /// <summary>
  /// Uncomplete an action of a record
  /// </summary>
  public class UncompleteActionService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Reverses completion of the single action identified by request.RecordActionUri.
    /// </summary>
    public object Post(UncompleteAction request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
                                       {
                                         if (trimMainObject != null)
                                         {
                                           trimMainObject.UncompleteAction(request.RecordActionUri);
                                         }
                                       }
      );
    }

  }

  /// <summary>
  /// Reschedule the actions of the record
  /// </summary>
  public class RescheduleActionsService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Recalculates the record's action schedule from a base date.
    /// </summary>
    public object Post(RescheduleActions request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
                                       {
                                         if (trimMainObject != null)
                                         {
                                           // FromBaseDate is converted with ToTrimDateTime against
                                           // Database. UseActualDurations is forwarded as a plain
                                           // flag.
                                           trimMainObject.RescheduleActions(request.FromBaseDate.ToTrimDateTime(Database), request.UseActualDurations);
                                         }
                                       }
      );
    }

  }

  /// <summary>
  /// Set the action duration of a record
  /// </summary>
  public class SetActionDurationService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Changes the duration of one action given by RecordActionUri.
    /// </summary>
    public object Post(SetActionDuration request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
      {
        if (trimMainObject != null)
        {
          // Days, hours and minutes go in as three separate values, with no combining or range
          // check here. A request for 1 day, 2 hours and 30 minutes arrives as (1, 2, 30).
          // AdjustProcedureOnly is forwarded unchanged.
          trimMainObject.SetActionDuration(request.RecordActionUri, request.NewDurationDays, request.NewDurationHours, request.newDurationMinutes, request.AdjustProcedureOnly);
        }
      }
      );
    }

  }

  /// <summary>
  /// Remove the action from a record
  /// </summary>
  public class RemoveActionService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Removes the single action named by RecordActionUri. RemoveAllActions is the variant that
    /// clears every action.
    /// </summary>
    public object Post(RemoveAction request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
      {
        if (trimMainObject != null)
        {
          trimMainObject.RemoveAction(request.RecordActionUri);
        }
      }
      );
    }

  }

  /// <summary>
  /// Set the notes on the action of the record
  /// </summary>
  public class SetActionNotesService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Replaces the notes of one action. NewNotes is passed as received, with no null check in this
    /// service.
    /// </summary>
    public object Post(SetActionNotes request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
      {
        if (trimMainObject != null)
        {
          trimMainObject.SetActionNotes(request.RecordActionUri, request.NewNotes);
        }
      }
      );
    }

  }

  /// <summary>
  /// Set the cost on the action of the record
  /// </summary>
  public class SetActionCostService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Sets the cost of one action. request.newCost goes straight to SetActionCost without
    /// conversion.
    /// </summary>
    public object Post(SetActionCost request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
      {
        if (trimMainObject != null)
        {
          trimMainObject.SetActionCost(request.RecordActionUri, request.newCost);
        }
      }
      );
    }

  }

  /// <summary>
  /// Remove all actions from a record
  /// </summary>
  public class RemoveAllActionsService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Takes no request fields and clears every action on the target record.
    /// </summary>
    public object Post(RemoveAllActions request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
      {
        if (trimMainObject != null)
        {
          trimMainObject.RemoveAllActions();
        }
      }
      );
    }

  }

  /// <summary>
  /// Transfer the storage of the record to another storage
  /// </summary>
  public class TransferStorageService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Moves the record's stored document to the store named in newDocumentStore.
    /// </summary>
    public object Post(TransferStorage request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
      {
        // A null newDocumentStore throws before the record is touched, using a message looked up
        // by id from Database.
        if (request.newDocumentStore == null)
          throw new ParameterRequiredException(IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(Database, MessageIds.kMsgTransferStorageNoNewStore));
        if (trimMainObject != null)
        {
          // The reference is resolved and cast to ElectronicStore, so a found object of another
          // type becomes null. TransferRevisionsAndRenditionsInSameStore is forwarded as a flag.
          trimMainObject.TransferStorage(request.newDocumentStore.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.ElectronicStore, request.TransferRevisionsAndRenditionsInSameStore);
        }
      }
      );
    }

  }

  /// <summary>
  /// Transfer the storage of the record to another storage, keeping the stored document in place
  /// </summary>
  public class TransferStorageInPlaceService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Uses the same required-store check and message id as TransferStorageService. It adds
    /// NewDocumentStoreId, which is passed to TransferStorageInPlace as given.
    /// </summary>
    public object Post(TransferStorageInPlace request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
      {
        if (request.newDocumentStore == null)
          throw new ParameterRequiredException(IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(Database, MessageIds.kMsgTransferStorageNoNewStore));
        if (trimMainObject != null)
        {
          // The store is cast to ElectronicStore exactly as in TransferStorage. Only the second
          // argument differs.
          trimMainObject.TransferStorageInPlace(request.newDocumentStore.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.ElectronicStore, request.NewDocumentStoreId);
        }
      }
      );
    }
  }

  /// <summary>
  /// Request a rendition for the document
  /// </summary>
  public class RequestRenditionService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Asks for a rendition of the type given by RenditionTypeRequested. The value is not checked
    /// here.
    /// </summary>
    public object Post(RequestRendition request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
      {
        if (trimMainObject != null)
        {
          trimMainObject.RequestRendition(request.RenditionTypeRequested);
        }
      }
      );
    }

  }

  /// <summary>
  /// Set the creator location of the record
  /// </summary>
  public class SetCreatorLocationService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Replaces the record's creator location with the location named in the request.
    /// </summary>
    public object Post(SetCreatorLocation request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
      {
        // A null NewCreatorLocation throws ParameterRequiredException with a message looked up by
        // id, before the target null check.
        if (request.NewCreatorLocation == null)
          throw new ParameterRequiredException(IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(Database, MessageIds.kMsgSetCreatorLocationNoNewLocation));
        if (trimMainObject != null)
        {
          trimMainObject.SetCreatorLocation(request.NewCreatorLocation.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Location);
        }
      }
      );
    }
  }

  /// <summary>
  /// Change the client of the record
  /// </summary>
  public class ChangeClientService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// The new client is itself a record reference, so it is resolved and cast to Record rather
    /// than Location.
    /// </summary>
    public object Post(ChangeClient request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
                                       {
                                         // If NewClient is null, the exception carries the literal
                                         // field name, not a looked-up message.
                                         if (request.NewClient == null)
                                           throw new ParameterRequiredException("NewClient");
                                         if (trimMainObject != null)
                                         {
                                           trimMainObject.ChangeClient(request.NewClient.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Record);
                                         }
                                       }
      );
    }
  }

  /// <summary>
  /// Change the matter of the record
  /// </summary>
  public class ChangeMatterService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Record }; }
    }

    /// <summary>
    /// Mirrors ChangeClientService: NewMatter is resolved and cast to Record. If it is null, the
    /// exception carries the literal name.
    /// </summary>
    public object Post(ChangeMatter request)
    {
      return doPost<Record>(request, delegate(Record trimMainObject)
      {
        if (request.NewMatter == null)
          throw new ParameterRequiredException("NewMatter");
        if (trimMainObject != null)
        {
          trimMainObject.ChangeMatter(request.NewMatter.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Record);
        }
      }
      );
    }
  }

  /// <summary>
  /// Deactivate a location
  /// </summary>
  public class DeactivateService : MethodServiceBase, IMainObjectActionService
  {
    /// <summary>
    /// Reports Location rather than Record, so this service and the three that follow act on
    /// locations.
    /// </summary>
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Location }; }
    }

    /// <summary>
    /// doPost is called with Location as its type argument, and the delegate calls Deactivate with
    /// no request fields.
    /// </summary>
    public object Post(Deactivate request)
    {
      return doPost<Location>(request, delegate(Location trimMainObject)
                                       {
                                         if (trimMainObject != null)
                                         {
                                           trimMainObject.Deactivate();
                                         }
                                       }
      );
    }
  }

  /// <summary>
  /// Remove all the relationships from a location
  /// </summary>
  public class RemoveAllRelationshipsService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Location }; }
    }

    /// <summary>
    /// Clears every relationship of the target location. No request fields are read.
    /// </summary>
    public object Post(RemoveAllRelationships request)
    {
      return doPost<Location>(request, delegate(Location trimMainObject)
                                       {
                                         if (trimMainObject != null)
                                         {
                                           trimMainObject.RemoveAllRelationships();
                                         }
                                       }
      );
    }
  }

  /// <summary>
  /// Remove a specific relationships from a location
  /// </summary>
  public class RemoveRelationshipService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Location }; }
    }

    /// <summary>
    /// Removes the relationship between the target location and the one named in RelatedLocation.
    /// </summary>
    public object Post(RemoveRelationship request)
    {
      return doPost<Location>(request, delegate(Location trimMainObject)
      {
        // A null RelatedLocation throws ParameterRequiredException using the
        // kMsgRemoveLocationToAttach message id. This check comes before the target null check.
        if (request.RelatedLocation == null)
          throw new ParameterRequiredException(IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(Database, MessageIds.kMsgRemoveLocationToAttach));
        if (trimMainObject != null)
        {
          trimMainObject.RemoveRelationship(request.RelatedLocation.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Location);
        }
      }
      );
    }
  }

  /// <summary>
  /// Remove all the relationships of a specific type from a location
  /// </summary>
  public class RemoveRelationshipByTypeService : MethodServiceBase, IMainObjectActionService
  {
    public IEnumerable<BaseObjectTypes> SupportedTrimTypes
    {
      get { return new BaseObjectTypes[] { BaseObjectTypes.Location }; }
    }

    /// <summary>
    /// Shares the RelatedLocation check and message id with RemoveRelationshipService. It also
    /// passes relationshipType so that only relationships of that type are named in the call.
    /// </summary>
    public object Post(RemoveRelationshipByType request)
    {
      return doPost<Location>(request, delegate(Location trimMainObject)
      {
        if (request.RelatedLocation == null)
          throw new ParameterRequiredException(IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(Database, MessageIds.kMsgRemoveLocationToAttach));
        if (trimMainObject != null)
        {
          // Calls the two-argument RemoveRelationship overload. The resolved location is cast to
          // Location, so an object of another type arrives as null.
          trimMainObject.RemoveRelationship(request.RelatedLocation.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Location, request.relationshipType);
        }
      }
      );
    }
  }
}
