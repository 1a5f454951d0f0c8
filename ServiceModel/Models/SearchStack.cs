using System.Collections.Generic;
using System.Runtime.Serialization;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>A search in reverse-polish form: clauses, and operators applied to the clauses before them.</summary>
    public class TrimSearchStack : List<TrimSearchStackItem> { }

    /// <summary>An item of a search stack: a clause or an operator.</summary>
    [DataContract]
    public class TrimSearchStackItem
    {
        [DataMember]
        public bool IsOperator
        {
            get { return this is TrimSearchOperator; }
            set { }
        }
    }

    [DataContract]
    public class TrimSearchOperator : TrimSearchStackItem
    {
        [DataMember]
        public SDK.TrimSearchOperatorType OperatorType { get; set; }
    }

    /// <summary>A search clause: a search method (a clause id, or a field) and its criteria.</summary>
    [DataContract]
    public class TrimSearchClause : TrimSearchStackItem
    {
        [DataMember]
        public SDK.SearchClauseIds ClauseId { get; set; }

        /// <summary>The field searched by, for a field search.</summary>
        [DataMember]
        public FieldDefinitionRef Field { get; set; }

        [DataMember]
        public string CriteriaString { get; set; }

        /// <summary>The object the criteria names, for a clause that searches by an object.</summary>
        [DataMember]
        public TrimMainObject CriteriaObject { get; set; }

        [DataMember]
        public ComparisonType ComparisonOperator { get; set; }

        [DataMember]
        public bool IsNegated { get; set; }

        [DataMember]
        public string ParameterCaption { get; set; }

        [DataMember]
        public string ShortParameterCaption { get; set; }

        [DataMember]
        public string[] LookupValues { get; set; }

        [DataMember]
        public AllEnumerations EnumName { get; set; }

        [DataMember]
        public FormEnumItem[] EnumItems { get; set; }
    }

    /// <summary>A saved search: its stack and the properties its results show.</summary>
    [DataContract]
    public class TrimSearchDefinition
    {
        [DataMember]
        public TrimSearchStack SearchStack { get; set; }

        [DataMember]
        public PropertyOrFieldDef[] SearchResultsProperties { get; set; }
    }

    /// <summary>A user's default filters and sort for searches of one object type.</summary>
    [DataContract]
    public class UserSearchDefaults
    {
        [DataMember]
        public List<TrimSearchClause> Filters { get; set; }

        [DataMember]
        public string SortString { get; set; }
    }

    /// <summary>Search defaults by object type.</summary>
    public class SearchDefaultsDictionary : Dictionary<BaseObjectTypes, UserSearchDefaults> { }
}
