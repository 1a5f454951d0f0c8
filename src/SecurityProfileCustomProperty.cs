/*
 * Reads and writes the security profile of any object that implements ITrimSecurity, as the
 * SecurityProfile property. Reading converts the profile to its model form using the request's
 * descendant properties. Writing takes the object's current profile, applies only the parts the
 * model supplies, and assigns the profile back to the object.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Service.ModelToSDKconvert;
using IXVEVO.GARROLOR.ServiceModel;
using SecurityCaveat = IXVEVO.GARROLOR.SDK.SecurityCaveat;
using SecurityLevel = IXVEVO.GARROLOR.SDK.SecurityLevel;


namespace IXVEVO.GARROLOR.Service
{
   public class SecurityProfileCustomProperty : BaseCustomProperty
   {
      internal const string PROPERTY_NAME = "SecurityProfile";
      public override string PropertyName
      {
         get { return PROPERTY_NAME; }
      }

      public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName)
      {
         return tmo is ITrimSecurity;
      }

      public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request)
      {
         return (tmo as ITrimSecurity).SecurityToModel(database, request.DescendantProperties);
      }

      public override bool ReadOnly
      {
         get
         {
            return false;
         }
      }

	 	public override void updateProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, object val, IXVEVO.GARROLOR.ServiceModel.PropertySet request)
	 	{
		 if (IsUsedFor(tmo, null))
		 {
				ITrimSecurity withSecurityProfile = tmo as ITrimSecurity;
				var sp = (tmo as ITrimSecurity).SecurityProfile;

				IXVEVO.GARROLOR.ServiceModel.TrimSecurityProfile newProfile = val as IXVEVO.GARROLOR.ServiceModel.TrimSecurityProfile;
				// A null AlwaysHighest leaves that setting as it was, and the same holds for a
				// null SecurityLevel below.
				if (newProfile.AlwaysHighest != null)
				{
					sp.AlwaysHighest = newProfile.AlwaysHighest.Value;
				}

				// The object's database is the request's, so it is left open.
				var db = tmo.Database;
				if (newProfile.SecurityLevel != null)
				{
					object level;
					// The level is set only when TrimDatabaseManager can convert the model value
					// to SDK form; otherwise the current level stays.
					if (new TrimDatabaseManager(db).ToSDKFormat(newProfile.SecurityLevel, out level))
					{
						sp.SecurityLevel = level as SecurityLevel;
					}
				}

				// Each listed caveat is found in the database, then removed when Remove is true
				// and added otherwise. Caveats that are not listed are left as they are.
				foreach (var caveat in newProfile.Caveats)
				{
					if (caveat.Remove == true)
					{
						sp.RemoveCaveat(caveat.FindTrimObject(db) as SecurityCaveat);
					}
					else
					{
						sp.AddCaveat(caveat.FindTrimObject(db) as SecurityCaveat);
					}
				}
				// Writes the edited profile back through the object's SecurityProfile setter.
				withSecurityProfile.SecurityProfile = sp;
		 }
	 	}


   }
}
