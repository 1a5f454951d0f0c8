using System;
using System.Linq;
using IXVEVO.GARROLOR.SDK;


namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// This interface is used to 'compact' the capabilities required to build a AddDataEntryForm(s)
    /// A TrimMainObject like WorkspaceType will need different sources in different situations, and
    /// some do not meet this criteria as yet.
    /// </summary>
    public interface IDataEntryFormSource : IDisposable
    {
        /// <summary>
        /// The classification selects which form definition is returned.
        /// </summary>
        FormDefinition GetFormDefinition(Classification classification);

        /// <summary>
        /// The update getter and SetFormDefinitionForUpdate form a pair for editing one form.
        /// </summary>
        FormDefinition GetFormDefinitionForUpdate();

        void SetFormDefinitionForUpdate(FormDefinition formDefinition);

        /// <summary>
        /// either Lib (in practise) or Obj is usually required here.
        /// Pinched from DataEntryForm code to support form definition provider.
        /// </summary>
        TrimObject SourceObject
        {
            // The object the form is built from.
            get;
        }
        Database Database
        {
            get;
        }


        /// <summary>
        /// Type of the object the form is built for.
        /// </summary>
        BaseObjectTypes TrimType
        {
            get;
        }

        /// <summary>
        /// Extensions, allow access to provide a  check in behhavior.
        /// </summary>
        bool HasAcl
        {
            // HasAcl and HasSecurity gate the AccessControl and Security members below.
            get;
        }

        // extensions, specific providers to give a the detail, with defaults are supplied
        // via the implementing classes.
        bool HasSecurity
        {
            get;
        }

        ITrimAccessControl AccessControl
        {
            get;
        }

        ITrimSecurity Security
        {
            get;
        }
        bool SupportsElectronic
        {
            get;
        }

        /// <summary>
        /// Null means no titling method applies.
        /// </summary>
        TitlingMethods? TitlingMethod
        {
            get;
        }
        
        /// <summary>
        /// Provides an id which we can use to send to the log.
        /// </summary>
        string IdForLogging
        {
            // Used only to identify the source in log entries.
            get;
        }

    }
}
