/*
 * Extension helpers that classify a data entry form page item and turn field or property items
 * into a PropertyOrFieldDef.
 */
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
    internal static class DataEntryFormDefinitionExtensions
    {
        /// <summary>
        /// Checks run in the order property, field, tab, so an item that matches several gets the
        /// first match; any other item is reported as a Line.
        /// </summary>
        internal static string GetItemType(this PageItemDefinition pageItemDefinition)
        {
            if (pageItemDefinition.IsItemAProperty) return "Property";
            if (pageItemDefinition.IsItemAFieldDefinition) return "Field";
            if (pageItemDefinition.IsItemATab) return "Tab";
            return "Line";
        }

        /// <summary>
        /// Field is tested before property here, the opposite order to GetItemType; tabs and lines
        /// give null.
        /// </summary>
        internal static PropertyOrFieldDef ToPropertyOrFieldDef(this PageItemDefinition pageItemDefinition)
        {
            if (pageItemDefinition.IsItemAFieldDefinition)
                return new PropertyOrFieldDef(pageItemDefinition.Field);
            if (pageItemDefinition.IsItemAProperty)
                return new PropertyOrFieldDef(pageItemDefinition.PropertyId);
            return null;
        }
    }
}
