/*
 * Supplies extra, computed properties for SDK objects that are not plain fields. Each class pairs
 * a PropertyName with an IsUsedFor test on the object's runtime type. GetProperty then casts tmo
 * to that type and calls a single SDK method, so it relies on IsUsedFor having been true first.
 * The three yes/no checks wrap their answer in a BooleanWithReason together with the object's
 * ErrorMessage, read after the check has run. Parameters returns null except for ContentRemovals,
 * whose request must carry an AfterThisDate value.
 */
using System;
using System.Linq;

using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Framework.Core;
using ServiceStack.Text;

namespace IXVEVO.GARROLOR.Service
{
  [ServiceStack.Api(Description = "")]
  public class ExternalShareURLCustomProperty : BaseCustomProperty
  {
    public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request)
    {
      // The `as` cast gives null for a non-record, so this call is only sound once IsUsedFor has
      // matched a Record.
      return (tmo as IXVEVO.GARROLOR.SDK.Record).GetExternalShareURL();
    }

    public override string PropertyName { get { return "ExternalShareURL"; } }
    public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName) { return tmo is IXVEVO.GARROLOR.SDK.Record;  }
    public override Type Parameters { get { return null; } }

  }


  [ServiceStack.Api(Description = "Determines if this object can be deleted. If it returns false, check the Reason property for more information. It is possible that the ErrorMessage  property could contain a warning message even though the function returns true.")]
  public class IsDeleteOkCustomProperty : BaseCustomProperty
  {
    public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request)
    {
      // The check runs before ErrorMessage is read, so Reason carries whatever message that check
      // left on the object; swapping the two lines would report the message from before the check.
      bool result = (tmo as IXVEVO.GARROLOR.SDK.TrimMainObject).IsDeleteOk();
      return new BooleanWithReason() { Value = result, Reason = tmo.ErrorMessage };
    }

    public override string PropertyName { get { return "IsDeleteOk"; } }
    /// <summary>
    /// Any main object qualifies, unlike the record-only checks below, which is why the cast above
    /// is to TrimMainObject.
    /// </summary>
    public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName) { return tmo is IXVEVO.GARROLOR.SDK.TrimMainObject; }
    public override Type Parameters { get { return null; } }

  }

  [ServiceStack.Api(Description = "Tests whether it is appropriate to revert the disposal for this record. If property returns false, you can get more details by looking at the Reason property.")]
  public class CanUndisposeCustomProperty : BaseCustomProperty
  {
    public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request)
    {
      // Same order as IsDeleteOk: the check is called first, then ErrorMessage is copied into
      // Reason, where it explains a false result.
      bool result = (tmo as IXVEVO.GARROLOR.SDK.Record).CanUndispose();
      return new BooleanWithReason() { Value = result, Reason = tmo.ErrorMessage };
    }

    public override string PropertyName { get { return "CanUndispose"; } }
    public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName) { return tmo is IXVEVO.GARROLOR.SDK.Record; }
    public override Type Parameters { get { return null; } }

  }

  [ServiceStack.Api(Description = "Tests whether it is appropriate to reinstate this record to active. If property returns false, you can get more details by looking at the Reason property.")]
  public class CanMakeActiveCustomProperty : BaseCustomProperty
  {
    public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request)
    {
      bool result = (tmo as IXVEVO.GARROLOR.SDK.Record).CanMakeActive();
      return new BooleanWithReason() { Value = result, Reason = tmo.ErrorMessage };
    }

    public override string PropertyName { get { return "CanMakeActive"; } }
    public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName) { return tmo is IXVEVO.GARROLOR.SDK.Record; }
    public override Type Parameters { get { return null; } }
  }

  [ServiceStack.Api(Description = "Gets an array of record uris indicating all the records that have been removed from this folder since a certain date. Used for external folder synchronization.")]
  public class ContentRemovalsCustomProperty : BaseCustomProperty
  {
    public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request)
    {
      // The date parameter is converted with a manager built on the object's own database, not on
      // the database argument.
      var localDatabaseManager = new TrimDatabaseManager( tmo.Database );
      // AfterThisDate is read from the request as a TrimDateTime; each returned uri is reduced to
      // its Value, so callers get a plain array of record uri numbers.
      return (tmo as IXVEVO.GARROLOR.SDK.Record).GetContentRemovals((IXVEVO.GARROLOR.SDK.TrimDateTime)getParameter(request, "AfterThisDate", typeof( IXVEVO.GARROLOR.SDK.TrimDateTime ), localDatabaseManager)).Select(( u ) => { return u.Value; }).ToArray();
    }

    public override string PropertyName { get { return "ContentRemovals"; } }
    public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName) { return tmo is IXVEVO.GARROLOR.SDK.Record; }
    /// <summary>
    /// Advertises ContentRemovalsParameters as the shape of this property's arguments; the other
    /// properties here take none.
    /// </summary>
    public override Type Parameters { get { return typeof(ContentRemovalsParameters); } }
  }

  [ServiceStack.Api(Description = "Find the most relevant outstanding request for this record, if such a request exists.")]
  public class CurrentRequestCustomProperty : BaseCustomProperty
  {
    public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request)
    {
      var r = (tmo as IXVEVO.GARROLOR.SDK.Record).FindCurrentRequest();
      // When there is no outstanding request, null is returned directly instead of being passed to
      // the converter.
      if (r == null) { return null; }
      // Converts the SDK request into its service model Request form before it is returned.
      return ModelToSDKconvert.ModelToSDKconvert.ToModel(r, IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.Request);
    }

    public override string PropertyName { get { return "CurrentRequest"; } }
    public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName) { return tmo is IXVEVO.GARROLOR.SDK.Record; }
    public override Type Parameters { get { return null; } }


  }
}
