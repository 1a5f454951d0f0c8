/*
 * Decides which context-menu commands the web client may enable for an object type. Callers first
 * fetch an enabler by type from a static lookup, then ask that enabler about each command in turn.
 * The record enabler answers by checking membership in a fixed list of command ids. The lookup
 * holds one enabler instance per type, created once and handed to every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes;
using CommandIds = IXVEVO.GARROLOR.SDK.CommandIds;

namespace IXVEVO.GARROLOR.Service.CommandEnabler
{
    /// <summary>
    /// Holds the type-to-enabler lookup and exposes it through a single static accessor; the class
    /// keeps no per-instance state.
    /// </summary>
    public class WebClientCommandEnabler
    {
        /// <summary>
        /// Indexes the static dictionary directly, so repeated calls with the same type return the
        /// very same enabler object rather than a new one.
        /// </summary>
        public static MenuPopupCommandEnabler  GetCommandEnabler(BaseObjectTypes trimType)
        {
            // Only Record has an entry, so any other type throws KeyNotFoundException.
            return _objectMenus[trimType];
        }
        /// <summary>
        /// Built by the static initializer the first time the class is used. Because it is
        /// protected, derived classes can reach it. Each value is a single shared instance, so any
        /// state an enabler holds is seen by every caller of the accessor.
        /// </summary>
        protected static Dictionary<BaseObjectTypes, MenuPopupCommandEnabler> _objectMenus = new Dictionary<BaseObjectTypes, MenuPopupCommandEnabler>()
        {
            {BaseObjectTypes.Record, new WebClientRecordMenuPopupCommandEnabler()}
        };
    }

    /// <summary>
    /// Declares no fields of its own and overrides only the command check, so its answer depends
    /// solely on the command id passed in.
    /// </summary>
    public class WebClientRecordMenuPopupCommandEnabler : MenuPopupCommandEnabler
    {
        /// <summary>
        /// Example: DrillDown is in the list, so the method returns true for it, while any id
        /// absent from the list returns false. Because Contains is a membership test, a duplicated
        /// entry would not change the result.
        /// </summary>
        public override bool commandEnabler(CommandIds cmdID)
        {
            // A whitelist: commands not in this list are disabled for the web client. The list is
            // rebuilt on each call and searched linearly, so adding or removing an entry is the
            // only change needed to expose or hide a menu command.
            return new List<CommandIds>() 
            {
                CommandIds.TMOMenuViewFormattedHtml,
                CommandIds.CPCMAssignRecordSelected,
                CommandIds.AssignRecord,
                CommandIds.RMRecordEmailAsAttachment,
                CommandIds.AENRecordMenuCheckOut,
                CommandIds.TMOMenuCheckoutForOffline,
                CommandIds.AssignSupervisor,
                CommandIds.RMRecordEmailAsMessageLink,
                CommandIds.MyWorkCompleteRecord,
                CommandIds.AENRecordMenuCheckIn,
                CommandIds.HistoryModifyRecord,
                CommandIds.TMOMenuMoveTopics,
                CommandIds.TMOMenuMoveLocations,
                CommandIds.AddRecordToCurrentFolder,
                CommandIds.AddRecordToWebFolder,
                CommandIds.AddRecordToExistingWebFolder,
                CommandIds.TMOMenuLocationsClientHostsRecord,
                CommandIds.ExternalAccessAEN_ControlledAll,
                CommandIds.UpdateLinkByUri,
                CommandIds.TMOMenuAddNotes,
                CommandIds.TMOMenuChangeContainer,
                CommandIds.AENClipboardMenuRemove,
                CommandIds.AENWebLast,
                CommandIds.AENRecordMenuTransferCustody,
                CommandIds.RMOpenServerFile,
                CommandIds.OpenApp, 
                CommandIds.DrillDown, 
                CommandIds.RMRecordAddLinkToGoogle,
                CommandIds.AEN_RMWebOpenTracker,
                CommandIds.AENRecordMenuDownloadAttachments,
                CommandIds.TMOMenuAddToPopmenu,
                CommandIds.CPCMAddRecordToPopmenu,
                CommandIds.AddToMarkupBasket,
                CommandIds.LinkCascadeReassign,
                CommandIds.TMOMenuDownloadAsRTF,
                CommandIds.TMOMenuDownloadAsPDF,
                CommandIds.TMOMenuDownloadAsHTML,
                CommandIds.TMOMenuLinkReferralDocuments,
                CommandIds.RMRecordRelatedRecords,
                CommandIds.TMOMenuMarkAsFileCopy,
                CommandIds.TMOMenuRecordSearchVersions,
                CommandIds.TMOMenuLinkToRecord,
                CommandIds.AENRecordMenuWorkFlow,
                CommandIds.AENRecordMenuRelations,
                CommandIds.LinkFunctions,
                CommandIds.CPCMFunctionsForSelected,
                CommandIds.AssignmentFunctions,
                CommandIds.AssignmentFunctionsForSelected,
                CommandIds.TMOMenuMultiClassifyReferralDocuments,
                CommandIds.TMOMenuMultiClassifyRecord,
                CommandIds.TMOMenuMultiClassify,
                CommandIds.RMRedirectWebPageMenu

            }.Contains(cmdID);
        }
    }
}
