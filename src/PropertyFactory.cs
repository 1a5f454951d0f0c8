/*
 * Keeps a static registry with one instance of every concrete BaseCustomProperty type found in the
 * service assemblies; it is built on first use and rebuilt by Reset. FindCustomProperty picks from
 * it the custom property that claims a name for an object.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TrimObject = IXVEVO.GARROLOR.SDK.TrimObject;

namespace IXVEVO.GARROLOR.Service
{
    public static class PropertyFactory
    {
        public static List<BaseCustomProperty> CustomProperties { get; set; }

        static PropertyFactory()
        {
            Reset();
        }

        /// <summary>
        /// Scans every type of each service assembly and creates each concrete subclass through its
        /// parameterless constructor, so the list order follows assembly and type order.
        /// </summary>
        public static void Reset()
        {
            CustomProperties = new List<BaseCustomProperty>();

            var abstractType = typeof(BaseCustomProperty);
            foreach (var asmb in ServiceAssemblies.Instance.Assemblies)
            {
                foreach (Type type in asmb.GetTypes())
                {
                    if (abstractType.IsAssignableFrom(type))
                    {
                        if (!type.IsAbstract)
                            CustomProperties.Add(Activator.CreateInstance(type) as BaseCustomProperty);
                    }
                }
            }
        }

        private static string[] _theseAreNotCustomProperties =
            new string[] { "TrimType", "Uri", "ActionsToCall", "NotesUpdateType", "Delete" };

        public static bool FindCustomProperty(TrimObject tmo, string propName, out BaseCustomProperty customProperty)
        {
            customProperty = null;
            // These names are never treated as custom properties; the check is case-sensitive.
            if (_theseAreNotCustomProperties.Contains(propName))
                return false;

            // The first instance in list order that accepts the name wins, and that shared
            // instance gets the current service defaults each time it is returned.
            foreach (var custprop in CustomProperties)
            {
                if (custprop.useCustomProperty(propName, tmo.TrimType, tmo))
                {
                    customProperty = custprop;

                    customProperty.SetServiceDefaults(ConfigManager.GetConfig());
                    return true;
                }
            }

            return false;
        }
    }
}
