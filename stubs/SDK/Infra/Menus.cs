// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>An entry of a menu.</summary>
    public abstract class MenuItem
    {
        public enum MenuItemTypes
        {
            CommandDef = 0,
            MenuPopup = 1,
            CustomMenuPopup = 2,
            MenuSeparator = 3,
        }

        public abstract MenuItemTypes MenuItemType { get; }
    }

    /// <summary>A line between menu entries.</summary>
    public class MenuSeparator : MenuItem
    {
        public override MenuItemTypes MenuItemType => MenuItemTypes.MenuSeparator;
    }

    /// <summary>
    /// A command a client can run on objects. Commands named "TMOMenu..." apply to every main
    /// object type, the others to records.
    /// </summary>
    public class CommandDef : MenuItem
    {
        static readonly string[] s_prefixes = { "TMOMenu", "AENRecordMenu", "AENClipboardMenu", "AEN_RM", "AENWeb", "AEN", "CPCM", "RMRecord", "RM" };

        public CommandDef(CommandIds commandId, Database database)
        {
            CommandId = commandId;
            Database = database;
        }

        /// <summary>Takes the service model's CommandIds as the SDK's (same names and numbers).</summary>
        public CommandDef(System.Enum commandId, Database database) : this(EnumBridge.To<CommandIds>(commandId), database) { }

        public CommandIds CommandId { get; }
        public Database Database { get; }
        public override MenuItemTypes MenuItemType => MenuItemTypes.CommandDef;

        /// <summary>True when the command applies to objects of the type.</summary>
        public bool AppliesTo(BaseObjectTypes trimType)
        {
            if (CommandId.ToString().StartsWith("TMOMenu", StringComparison.Ordinal))
                return new ObjectDef(trimType).IsMain;
            return trimType == BaseObjectTypes.Record;
        }

        /// <summary>Enabled for a stored object of a type the command applies to.</summary>
        public bool IsEnabled(TrimMainObject trimObject) => trimObject != null && !trimObject.IsNew && AppliesTo(trimObject.TrimType);

        /// <summary>The command's name in words, e.g. TMOMenuAddNotes is "Add Notes".</summary>
        public string GetMenuEntryString(BaseObjectTypes trimType)
        {
            var name = CommandId.ToString();
            var prefix = s_prefixes.FirstOrDefault(p => name.StartsWith(p, StringComparison.Ordinal) && name.Length > p.Length);
            if (prefix != null)
                name = name.Substring(prefix.Length);
            return PropertyCatalog.caption(name).Trim();
        }

        public string GetTooltip(BaseObjectTypes trimType) => GetMenuEntryString(trimType) + " for the selected " + new ObjectDef(trimType).Caption.ToLowerInvariant();

        public string GetStatusBarMessage(BaseObjectTypes trimType) => GetTooltip(trimType);

        /// <summary>Every command that applies to the type.</summary>
        public static CommandDef[] GetAllCommands(BaseObjectTypes trimType, Database database) =>
            System.Enum.GetValues(typeof(CommandIds)).Cast<CommandIds>()
                .Select(id => new CommandDef(id, database)).Where(c => c.AppliesTo(trimType)).ToArray();

        public override string ToString() => CommandId.ToString();
    }

    /// <summary>Decides which commands a menu built for a client shows.</summary>
    public abstract class MenuPopupCommandEnabler
    {
        public virtual bool commandEnabler(CommandIds cmdID) => true;
    }

    /// <summary>A menu: a stock one (by PopupId) or a custom one (by CustomPopupId).</summary>
    public class MenuPopup : MenuItem
    {
        readonly List<MenuItem> _items = new List<MenuItem>();

        public MenuPopup(Database database, PopupIds popupId)
        {
            Database = database;
            PopupId = popupId;
            MenuText = PropertyCatalog.caption(popupId.ToString());
        }

        public Database Database { get; }
        public PopupIds PopupId { get; }
        public string CustomPopupId { get; private set; }
        public string MenuText { get; set; }
        public BaseObjectTypes ObjectType { get; private set; }
        public bool IsCustom => CustomPopupId != null;

        public override MenuItemTypes MenuItemType => IsCustom ? MenuItemTypes.CustomMenuPopup : MenuItemTypes.MenuPopup;

        public int ItemCount => _items.Count;

        public MenuItem getItem(int index) => _items[index];

        public void AddItem(MenuItem item)
        {
            if (item == null)
                throw new TrimException("A menu item is required.");
            _items.Add(item);
        }

        public static MenuPopup CreateCustomPopupMenu(Database database, BaseObjectTypes trimType, string customPopupId, string menuText) =>
            new MenuPopup(database, PopupIds.Custom) { CustomPopupId = customPopupId ?? string.Empty, MenuText = menuText ?? string.Empty, ObjectType = trimType };

        public static MenuPopup CreateCustomPopupMenu(Database database, BaseObjectTypes trimType, int customPopupId, string menuText) =>
            CreateCustomPopupMenu(database, trimType, customPopupId.ToString(System.Globalization.CultureInfo.InvariantCulture), menuText);

        public static MenuPopup GetMenuForTrimObject(Database database, BaseObjectTypes trimType) => GetMenuForTrimObject(database, trimType, null);

        /// <summary>The object menu of a type: its commands, those the enabler allows when one is given.</summary>
        public static MenuPopup GetMenuForTrimObject(Database database, BaseObjectTypes trimType, MenuPopupCommandEnabler enabler)
        {
            var menu = new MenuPopup(database, PopupIds.ObjectMenu) { MenuText = new ObjectDef(trimType).Caption, ObjectType = trimType };
            foreach (var command in CommandDef.GetAllCommands(trimType, database))
                if (enabler == null || enabler.commandEnabler(command.CommandId))
                    menu.AddItem(command);
            return menu;
        }

        public override string ToString() => MenuText;
    }
}
