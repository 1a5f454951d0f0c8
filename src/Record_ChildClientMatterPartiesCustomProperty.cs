/*
 * Exposes a record's client-matter parties as a child collection. Validation checks the party
 * property as a Location reference. Creating a child resolves that location, reads the party type
 * and interest, and adds a new party through the record's own collection rather than through the
 * list passed in.
 */
using System.Collections.Generic;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class Record_ChildClientMatterPartiesCustomProperty : BaseChildCollectionCustomProperty
  {
    private Dictionary<string, BaseObjectTypes> _objectPropertyIdsToValidate;
    public override Dictionary<string, BaseObjectTypes> ObjectPropertyIdsToValidate
    {
      get
      {
        if (_objectPropertyIdsToValidate == null)
        {
          _objectPropertyIdsToValidate = new Dictionary<string, BaseObjectTypes>();
          _objectPropertyIdsToValidate.Add(PropertyIds.ClientMatterParty.ToString(), BaseObjectTypes.Location);
        }
        return _objectPropertyIdsToValidate;
      }
    }
    /// <summary>
    /// Builds a fresh array on each read, naming the same single property as the map.
    /// </summary>
    public override string[] PropertyIdsToValidate
    {
      get
      {
        return new string[] { PropertyIds.ClientMatterParty.ToString() };
      }
    }

    public override TrimChildObject NewChild(TrimChildObjectList list, ServiceModel.TrimObject childObject, TrimMainObject mainObject)
    {
      // The using block disposes the list's database when NewChild returns, after NewParty has
      // run.
      using (Database db = list.Database)
      {
        var cmpEntry = childObject as ServiceModel.RecordClientMatterParty;
        var loc = cmpEntry.Party.FindTrimObject(db) as Location;
        var interest = cmpEntry.Interest.Value.Value;

        // mainObject must be a Record; the list argument is used only for its database.
        return (mainObject as Record).ChildClientMatterParties.NewParty(loc, cmpEntry.PartyType.Value, interest);
      }
    }

    public override ServiceModel.BaseObjectTypes ChildType
    {
      get { return ServiceModel.BaseObjectTypes.RecordClientMatterParty; }
    }

    public override string PropertyName
    {
      get { return "ChildClientMatterParties"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return (tmo is Record);
    }

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {
      return getChildCollection<ServiceModel.RecordClientMatterParty>(tmo, database, request);
    }

  }
}
