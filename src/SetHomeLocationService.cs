/*
 * Sets a record's home to either a location or a space named in the request. For a location,
 * NewHomeAlsoSetAssignee decides whether the assignee moves too or is kept as it was.
 * SupportedTrimTypes limits the endpoint to Record objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using RecLocSubTypes = IXVEVO.GARROLOR.SDK.RecLocSubTypes;
using Record = IXVEVO.GARROLOR.SDK.Record;

namespace IXVEVO.GARROLOR.Service
{
    public class SetHomeLocationService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Record };
            }
        }

        public object Post(SetHomeLocation request)
        {
            return doPost(request, (Record record) =>
            {
                // The request must give at least one of the two targets. When both are missing,
                // the folder-location message for this Database is thrown.
                if ((request.NewHomeLocation == null) && (request.NewHomeSpace == null))
                {
                    throw new ParameterRequiredException(TrimApplicationBase.GetMessage(this.Database, MessageIds.onDatabaseFolderLocation));
                }

                // A location takes priority: when both a location and a space are given, the space
                // is ignored.
                if (request.NewHomeLocation != null)
                {
                    // For example, if NewHomeAlsoSetAssignee is false and AssigneeStatus reads
                    // Same after the move, the assignee from before the call is written back.
                    if (!request.NewHomeAlsoSetAssignee)
                    {
                        // Capture the assignee before the move, since it may move with the home
                        // once SetHomeLocation runs.
                        var theOriginalAssignee = record.Assignee;
                        record.SetHomeLocation(request.NewHomeLocation.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Location);
                        // If the assignee now matches the new home, restore the saved assignee so
                        // only the home moves.
                        if (record.AssigneeStatus == RecLocSubTypes.Same) record.SetAssignee(theOriginalAssignee);
                    }
                    else
                    {
                        // Here SetAssignee runs before SetHomeLocation. The location is looked up
                        // in Database separately for each of the two calls.
                        record.SetAssignee(request.NewHomeLocation.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Location);
                        record.SetHomeLocation(request.NewHomeLocation.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Location);
                    }

                }
                else if (request.NewHomeSpace != null)
                {
                    // This branch is reached only when NewHomeLocation is null. The space is cast
                    // with as, so a result that is not a Space is passed as null.
                    record.SetHomeLocationAsSpace(request.NewHomeSpace.FindTrimObject(Database) as IXVEVO.GARROLOR.SDK.Space);
                }

            });
        }
    }
}
