// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// A data-entry form: pages of property, field, line and tab items. Built for an object (its
    /// items then carry the object's current values) or for a type; a record whose record type
    /// keeps a record properties form gets a copy of that form.
    /// </summary>
    public class FormDefinition
    {
        readonly List<PageDefinition> _pages = new List<PageDefinition>();

        public FormDefinition(TrimObject trimObject) : this(trimObject, EditFormStyle.Full) { }

        public FormDefinition(TrimMainObject trimObject, EditFormStyle style) : this((TrimObject)trimObject, style) { }

        FormDefinition(TrimObject trimObject, EditFormStyle style)
        {
            if (trimObject == null)
                throw new TrimException("An object is required for a data-entry form.");
            SourceObject = trimObject;
            Database = trimObject.Database;
            TrimType = trimObject.TrimType;
            Style = style;
            var kept = recordTypeForm(trimObject);
            if (kept != null)
            {
                foreach (var page in kept._pages)
                    _pages.Add(page.CopyFor(this));
            }
            else
            {
                buildDefault();
            }
        }

        public FormDefinition(Database database, BaseObjectTypes trimType, EditFormStyle style)
        {
            Database = database;
            TrimType = trimType;
            Style = style;
            buildDefault();
        }

        FormDefinition(FormDefinition from)
        {
            Database = from.Database;
            TrimType = from.TrimType;
            Style = from.Style;
            foreach (var page in from._pages)
                _pages.Add(page.CopyFor(this));
        }

        public Database Database { get; }
        public BaseObjectTypes TrimType { get; }
        public EditFormStyle Style { get; }
        /// <summary>The object whose values the items show, if any.</summary>
        internal TrimObject SourceObject { get; }

        public uint PageCount => (uint)_pages.Count;

        public PageDefinition GetPage(uint index) => _pages[(int)index];

        public void DeleteAllPages() => _pages.Clear();

        public PageDefinition AddGenericPage() => add(new PageDefinition(this, DataEntryPageType.Generic, BaseObjectTypes.Unknown) { Caption = "General" });

        public PageDefinition AddStandardPage(DataEntryPageType pageType)
        {
            var page = add(new PageDefinition(this, pageType, BaseObjectTypes.Unknown) { Caption = PropertyCatalog.caption(pageType.ToString()) });
            if (pageType == DataEntryPageType.Notes)
            {
                var notes = new ObjectDef(TrimType).NotesPropertyId;
                if (notes != PropertyIds.Null)
                    page.AddPropertyItem(notes).IsMultiLine = true;
            }
            return page;
        }

        public PageDefinition AddChildPage(BaseObjectTypes childType) =>
            add(new PageDefinition(this, DataEntryPageType.Generic, childType) { Caption = new ObjectDef(childType).CaptionPlural });

        PageDefinition add(PageDefinition page)
        {
            _pages.Add(page);
            return page;
        }

        /// <summary>A copy with no object, for keeping in a record type.</summary>
        internal FormDefinition Copy() => new FormDefinition(this);

        /// <summary>
        /// The default form: a General page with the type's writable properties and the fields
        /// used for the object; a Full form adds Notes, access-control, security (which also holds the
        /// access control) and (for locations) address pages when the type has them.
        /// </summary>
        void buildDefault()
        {
            var general = AddGenericPage();
            foreach (var id in PropertyCatalog.ForClass(PropertyCatalog.ClassOf(TrimType)))
            {
                var def = PropertyCatalog.Get(id);
                if (!def.IsReadOnly && id != PropertyIds.Uri)
                    general.AddPropertyItem(id);
            }
            if (Database != null)
            {
                foreach (var field in FieldDefinition.AllFor(Database, TrimType).Where(f => SourceObject == null || f.IsUsedFor(SourceObject)))
                    general.AddFieldDefinitionItem(field);
            }
            if (Style == EditFormStyle.Simple)
                return;
            var odef = new ObjectDef(TrimType);
            if (odef.HasNotes)
                AddStandardPage(DataEntryPageType.Notes);
            if (odef.HasPrimaryACL)
                AddStandardPage(DataEntryPageType.ACL);
            if (odef.HasSecurity || odef.HasPrimaryACL)
                AddStandardPage(DataEntryPageType.security);
            if (TrimType == BaseObjectTypes.Location)
                AddStandardPage(DataEntryPageType.address);
        }

        /// <summary>The form a record's record type keeps (RecordPropertiesFormDefinition), if it keeps one.</summary>
        static FormDefinition recordTypeForm(TrimObject trimObject) => (trimObject as Record)?.RecordType?.KeptForm;
    }

    /// <summary>A page of a data-entry form.</summary>
    public class PageDefinition
    {
        readonly List<PageItemDefinition> _items = new List<PageItemDefinition>();

        internal PageDefinition(FormDefinition form, DataEntryPageType pageType, BaseObjectTypes childType)
        {
            Form = form;
            PageType = pageType;
            ChildTypeOfPage = childType;
            Caption = string.Empty;
        }

        internal FormDefinition Form { get; }
        public DataEntryPageType PageType { get; }
        /// <summary>The child type a child page lists (Unknown, 0, for other pages).</summary>
        public BaseObjectTypes ChildTypeOfPage { get; }
        public string Caption { get; set; }
        public bool HighlightMandatoryItems { get; set; }
        public bool ItemCaptionsAboveControl { get; set; }
        public bool IsMandatory { get; set; }
        public int NotesStyle { get; set; }

        public uint ItemCount => (uint)_items.Count;

        public PageItemDefinition GetItem(uint index) => _items[(int)index];

        public PageItemDefinition AddPropertyItem(PropertyIds id) => add(PageItemDefinition.ForProperty(this, id));

        public PageItemDefinition AddFieldDefinitionItem(FieldDefinition field) => add(PageItemDefinition.ForField(this, field));

        public PageItemDefinition AddLineItem() => add(new PageItemDefinition(this, PageItemKind.Line));

        public PageItemDefinition AddTabItem() => add(new PageItemDefinition(this, PageItemKind.Tab));

        PageItemDefinition add(PageItemDefinition item)
        {
            _items.Add(item);
            return item;
        }

        internal PageDefinition CopyFor(FormDefinition form)
        {
            var copy = new PageDefinition(form, PageType, ChildTypeOfPage)
            {
                Caption = Caption, HighlightMandatoryItems = HighlightMandatoryItems, ItemCaptionsAboveControl = ItemCaptionsAboveControl,
                IsMandatory = IsMandatory, NotesStyle = NotesStyle,
            };
            foreach (var item in _items)
                copy._items.Add(item.CopyFor(copy));
            return copy;
        }
    }

    internal enum PageItemKind { Property, Field, Line, Tab }

    /// <summary>An item of a data-entry page: a property, a field, a line or a tab.</summary>
    public class PageItemDefinition
    {
        readonly PageItemKind _kind;
        uint? _characterLimit;

        internal PageItemDefinition(PageDefinition page, PageItemKind kind)
        {
            Page = page;
            _kind = kind;
            Caption = string.Empty;
        }

        internal static PageItemDefinition ForProperty(PageDefinition page, PropertyIds id)
        {
            var def = PropertyCatalog.Get(id);
            return new PageItemDefinition(page, PageItemKind.Property)
            {
                PropertyId = id, Caption = def.Caption, IsReadOnly = def.IsReadOnly, IsMultiLine = def.Format == PropertyFormats.Text,
            };
        }

        internal static PageItemDefinition ForField(PageDefinition page, FieldDefinition field)
        {
            if (field == null)
                throw new TrimException("A field definition is required for a field item.");
            return new PageItemDefinition(page, PageItemKind.Field)
            {
                Field = field, Caption = field.Caption, IsMultiLine = field.Format == UserFieldFormats.Text,
            };
        }

        internal PageDefinition Page { get; }
        public bool IsItemAProperty => _kind == PageItemKind.Property;
        public bool IsItemAFieldDefinition => _kind == PageItemKind.Field;
        public bool IsItemATab => _kind == PageItemKind.Tab;
        public bool IsItemALine => _kind == PageItemKind.Line;
        public PropertyIds PropertyId { get; private set; }
        public FieldDefinition Field { get; private set; }

        public string Caption { get; set; }
        public bool IsFullWidth { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsTimeMandatory { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsMultiLine { get; set; }
        public bool WarnWhenBlank { get; set; }
        public int EditPurpose { get; set; }
        public long EditPurposeExtra { get; set; }

        /// <summary>The usual limit on characters: 255 for short text, none (0) for the rest.</summary>
        public uint DefaultCharacterLimit
        {
            get
            {
                var format = IsItemAProperty ? PropertyCatalog.Get(PropertyId).Format
                    : IsItemAFieldDefinition ? FieldDefinition.PropertyFormatOf(Field.Format) : PropertyFormats.NoParameter;
                return format == PropertyFormats.String ? 255u : 0u;
            }
        }

        /// <summary>The limit on characters for this item; the default limit unless set.</summary>
        public uint CharacterLimit
        {
            get { return _characterLimit ?? DefaultCharacterLimit; }
            set { _characterLimit = value; }
        }

        /// <summary>The item whose value enables this one, if any.</summary>
        public PageItemDefinition EnablingPageItem { get; set; }

        /// <summary>The value the enabling item must have.</summary>
        public PropertyOrFieldValue EnablingPageItemValue { get; set; }

        /// <summary>The item's current value on the form's object; null for a form with no object, a line or a tab.</summary>
        public PropertyOrFieldValue EditValue
        {
            get
            {
                var source = Page.Form.SourceObject;
                if (source == null || (!IsItemAProperty && !IsItemAFieldDefinition))
                    return null;
                PropertyOrFieldValue value;
                if (IsItemAProperty)
                {
                    value = new PropertyOrFieldValue(PropertyId, source.Database);
                    value.SetValue(source.GetProperty(PropertyId));
                }
                else
                {
                    value = new PropertyOrFieldValue(Field);
                    value.SetValue(UserFieldStore.Get(source, Field));
                }
                return value;
            }
        }

        internal PageItemDefinition CopyFor(PageDefinition page) =>
            new PageItemDefinition(page, _kind)
            {
                PropertyId = PropertyId, Field = Field, Caption = Caption, IsFullWidth = IsFullWidth, IsMandatory = IsMandatory,
                IsTimeMandatory = IsTimeMandatory, IsReadOnly = IsReadOnly, IsMultiLine = IsMultiLine, WarnWhenBlank = WarnWhenBlank,
                EditPurpose = EditPurpose, EditPurposeExtra = EditPurposeExtra, _characterLimit = _characterLimit,
                EnablingPageItem = EnablingPageItem, EnablingPageItemValue = EnablingPageItemValue,
            };

        public override string ToString() => Caption;
    }
}
