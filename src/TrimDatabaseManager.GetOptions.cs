using System;
using System.Linq;

namespace IXVEVO.GARROLOR.Service
{
    public partial class TrimDatabaseManager
    {
        public object GetOptions(ServiceModel.UserOptionSetIds userOptionSet)
        {
            return GetOptions((SDK.UserOptionSetIds)userOptionSet);
        }

        /// <summary>
        /// Reads the user's option set from the database into its model: every property id the
        /// option set's model exposes.
        /// </summary>
        public object GetOptions(SDK.UserOptionSetIds userOptionSetId)
        {
            var optionSet = new SDK.TrimUserOptionSet(_database, userOptionSetId);
            return MakePropertyConverter().Convert(optionSet,
                Enum.GetValues(typeof(SDK.PropertyIds)).Cast<SDK.PropertyIds>(),
                (ServiceModel.UserOptionSetIds)userOptionSetId);
        }
    }
}
