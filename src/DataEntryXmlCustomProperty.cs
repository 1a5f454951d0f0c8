using System;
using System.Web;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Utility;
using IOPath = System.IO.Path;
using ST = ServiceStack;

namespace IXVEVO.GARROLOR.Service
{
  /// <summary>
  /// Exposes the data entry form definition of any object as an editable property, read as a parsed
  /// form model and written back through the form converter.
  /// </summary>
  public class DataEntryXmlCustomProperty : BaseCustomProperty
  {

    internal const string PROPERTY_NAME = "dataentryformdefinition";

    public override string PropertyName
    {
      get { return PROPERTY_NAME; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return tmo != null;
    }

    public override System.Type Parameters
    {
      get { return typeof(ServiceModel.DataEntryXmlParameters); }
    }

    public override bool ReadOnly
    {
      get { return false; }
    }

    public override void updateProperty(TrimObject tmo, object val, ServiceModel.PropertySet request)
    {

      // The form source is built without an input document, so updates work only from the current
      // state of the object.
      using (var formSource = new DataEntryFormSource(tmo, null))
      {

        using (var converter = new DataEntryFormConverter(formSource))
        {

          // Values of any other type are ignored without error, leaving the object unchanged.
          if (val is ServiceModel.DataEntryForm)
          {
            // If this is a container RecordType, then caller might have flattened the form model in order 
            // to submit only values that were modified, making it unsuitable for assignment to the root 
            // element. So use different method for that case.
            if (tmo is RecordType)
            {
              converter.UpdateForm(val as ServiceModel.DataEntryForm);
            }
            else
            {
              converter.UpdateObject(val as ServiceModel.DataEntryForm);
            }
          }
        }
      }
    }


    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {
      var config = ConfigManager.GetConfig();
      InputDocument newDoc = null;
      string fromFile;
      // When a file name is supplied, the form is read against that uploaded document so values
      // drawn from the document can fill the form.
      if (TryGetParameter(request, "RecordTypeDataEntryForm_FromFileName", out fromFile))
      {

        // The temporary file is disposed straight after the InputDocument is built from its path.
        using (var file = new TempFile(fromFile, false, config.UploadBasePath, database.CurrentUser))
        {
          newDoc = new InputDocument(file.Path);
        }

      }

      using (var formSource = new DataEntryFormSource(tmo, newDoc))
      {

        using (var converter = new DataEntryFormConverter(formSource))
        {
          /*
           * If user is looking at the RecordType for checkin data entry form natively in the client,
           * they will have specified a Record Type Classification in the RecordTypes' native properties dialog, 
           * which we can then pass through to the code for reading the form, so that the Classification can
           * cause default values in the form to be be populated appropriately.
           * 
           */
          Classification recclass = null;
          string recordTypeClassification;
          // The classification is looked up only for record types; for any other object the
          // parameter is ignored and recclass stays null.
          if (tmo is RecordType && TryGetParameter(request, "RecordClassification", out recordTypeClassification))
          {
            recclass = TrimUtils.ToTrimMainObjectProperty<ServiceModel.ClassificationRef>(recordTypeClassification).FindTrimObject(database) as Classification;
          }

	        return converter.ParseFormXml(recclass);
        }
      }
    }
  }
}
