using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>A search or update response seen without its item type.</summary>
    public interface ITrimMainObjectSearchResponse
    {
        /// <summary>The object type searched for.</summary>
        BaseObjectTypes TrimType { get; }

        /// <summary>The result objects.</summary>
        IList GetSimpleResults();
    }

    /// <summary>The objects of one type that a search or an update gives, with the search's counts and title.</summary>
    [DataContract]
    public class TrimMainObjectSearchResponse<T> : ITrimMainObjectSearchResponse
    {
        public TrimMainObjectSearchResponse()
        {
            Results = new List<T>();
            TrimType = TrimTypes.Of(typeof(T));
        }

        [DataMember]
        public List<T> Results { get; set; }

        /// <summary>The definitions of the properties and fields the results carry, by object type, when asked for.</summary>
        [DataMember]
        public PropertiesDictionary PropertiesAndFields { get; set; }

        [DataMember]
        public long TotalResults { get; set; }

        [DataMember]
        public string CountStringEx { get; set; }

        [DataMember]
        public long MinimumCount { get; set; }

        [DataMember]
        public long Count { get; set; }

        [DataMember]
        public bool HasMoreItems { get; set; }

        [DataMember]
        public string SearchTitle { get; set; }

        [DataMember]
        public string HitHighlightString { get; set; }

        /// <summary>The objects of a batch update that could not be updated.</summary>
        [DataMember]
        public List<UpdateErrorResponse> UpdateErrorResults { get; set; }

        [DataMember]
        public ResponseStatus ResponseStatus { get; set; }

        /// <summary>The object type searched for; T's own type unless set.</summary>
        [DataMember]
        public BaseObjectTypes TrimType { get; set; }

        public IList GetSimpleResults()
        {
            return Results ?? new List<T>();
        }
    }

    /// <summary>One object a batch update failed on.</summary>
    [DataContract]
    public class UpdateErrorResponse
    {
        [DataMember]
        public long Uri { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string NameExtra { get; set; }

        [DataMember]
        public string ErrorCode { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>The object type a model class answers.</summary>
    static class TrimTypes
    {
        static readonly Dictionary<System.Type, BaseObjectTypes> known = new Dictionary<System.Type, BaseObjectTypes>();

        public static BaseObjectTypes Of(System.Type modelType)
        {
            lock (known)
            {
                BaseObjectTypes trimType;
                if (!known.TryGetValue(modelType, out trimType))
                {
                    var hasDefaultCtor = !modelType.IsAbstract && modelType.GetConstructor(System.Type.EmptyTypes) != null;
                    trimType = typeof(TrimObject).IsAssignableFrom(modelType) && hasDefaultCtor
                        ? ((TrimObject)System.Activator.CreateInstance(modelType)).TrimType
                        : BaseObjectTypes.Unknown;
                    known[modelType] = trimType;
                }
                return trimType;
            }
        }
    }
}
