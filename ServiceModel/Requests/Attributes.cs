using System;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>
    /// Marks an action request type, and a model property that holds an action request: the
    /// action is run on the object after the object is saved.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class MainActionRouteAttribute : Attribute
    {
        /// <summary>The action only reads the object (it is not a main object action to post).</summary>
        public bool IsGet { get; set; }
    }

    /// <summary>Marks a model property that is an action, not a property to write to the object.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class MainObjectActionPropertyAttribute : Attribute
    {
    }
}
