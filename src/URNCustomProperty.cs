/*
 * Exposes the URN of any TrimMainObject as the URN property, returning the object's own URN value
 * and taking no parameters.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;



namespace IXVEVO.GARROLOR.Service
{
	public class URNCustomProperty : BaseCustomProperty
	{
		 public override string PropertyName
		 {
			  get { return "URN"; }
		 }

		 public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName)
		 {
			 // Objects that are not TrimMainObject instances do not get this property.
			 return tmo is TrimMainObject;
		 }

		 public override System.Type Parameters
		 {
			  get { return null; }
		 }

		 public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, Database database, IMainObjectRequest request)
		 {
			  return tmo.URN;
		 }
	}
}
