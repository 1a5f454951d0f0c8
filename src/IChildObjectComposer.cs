using IXVEVO.GARROLOR.ServiceModel;
using System.Linq;


namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Compose a mainObject. This should be the API, but this is the interface that all the
    /// composers must implement. We don't give this out by name (naming is a bit off).
    /// We infact use a subclass Composer<T> equivalent so we do not have to always know the interface
    /// name.
    /// 
    /// This is the basis interface typically used for references and not calling functionality
    /// </summary>
    public interface IChildObjectComposer
    {
        /// <summary>
        /// The name used to group this composer's keys, as in "CheckedInEDocs".
        /// </summary>
        string CollectionName { get; } // the name in our object model of the collection
        /// <summary>
        /// T needs a parameterless constructor, as the constraint requires.
        /// </summary>
        void SetChildObjects<T>(T mainObject) where T : TrimMainObject, new();       
        /// <summary>
        /// ParseChildProperty will set the supplied property (from the dictionary)
        /// from value in the dictionary.
        /// All of these things by convention will always need 
        /// key - the actual dictionary key which will be _.Collection.Propname
        /// which will generally be an integer representation of its place in the list
        /// Given the following collection:
        /// 
        ///  Numbers = sdk.CheckedInEDocs.AsNumberedStings() 
        ///  
        /// which returns like "1 2 3" then the key would be
        /// CheckedInEDocs.Number.1      -   second argument is always something to do with the value
        /// (other children use different names)
        /// 
        /// propName - an e.g. Date in the dictionary - this time will be something like
        /// _.CheckedInEDocs.Date.1 and there will be another _.CheckedInEDocs.Number.1 in the
        /// dictionary object we were passed in. This convention is used to get keys sorted, so that when the
        /// server reflexion code is placing the values back into the client object it can check
        /// them before using them.
        /// val - string  representation of the single time
        /// e.g. IsPublic = true; val = "true";
        /// </summary>
        /// <param name="key"> the spot in the dictionary - this is the common key stem specific to this stack only?</param>
        /// <param name="propName">the name of the property we are working on, if this is not specifically addressable in this case,</param>
        /// <param name="val"></param>
        /// <returns></returns>
        void ParseChildProperty(string key, string propName, string val);
    }
}
