/*
 * Builds a check-in place through the check-in style named in CheckinAs, using the requested place
 * type and PlaceId.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimObject = IXVEVO.GARROLOR.ServiceModel.TrimObject;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;
using CheckinPlaceTypes = IXVEVO.GARROLOR.SDK.CheckinPlaceTypes;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;


namespace IXVEVO.GARROLOR.Service
{
	public class CheckinPlaceConstructor : BaseTrimMainObjectConverter
	{
		public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes TypeToConvert
		{
			get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.Checkin_Place; }
		}

		public override IXVEVO.GARROLOR.SDK.TrimMainObject Construct(Database database, TrimObject trimObject)
		{
			if ((trimObject as IXVEVO.GARROLOR.ServiceModel.CheckinPlace).CheckinAs != null)
			{
				// Directory is the place type when the request leaves PlaceType unset.
				CheckinPlaceTypes placeType = CheckinPlaceTypes.Directory;
				if ((trimObject as IXVEVO.GARROLOR.ServiceModel.CheckinPlace).PlaceType != null)
				{
					placeType = (trimObject as IXVEVO.GARROLOR.ServiceModel.CheckinPlace).PlaceType.Value.Value;
				}

				// CheckinAs is resolved against the database and cast to a CheckinStyle; the style
				// then supplies the place.
				return ((trimObject as IXVEVO.GARROLOR.ServiceModel.CheckinPlace).CheckinAs.FindTrimObject(database) as IXVEVO.GARROLOR.SDK.CheckinStyle).FindOrCreatePlace(placeType, (trimObject as IXVEVO.GARROLOR.ServiceModel.CheckinPlace).PlaceId);
			}

			// Without CheckinAs there is no style to own the place, so the check-in style is
			// reported as the missing parameter.
			throw new ParameterRequiredException(PropertyIds.CheckinStyle);
		}
	}
}
