using System;
using System.Collections.Generic;
using IXVEVO.GARROLOR.ServiceModel;
using System.Reflection;
using System.Runtime.Remoting;
using IXVEVO.GARROLOR.Web.Configuration;
using IXVEVO.GARROLOR.Service;
using ServiceStack;
using System.Text;
using ServiceStack.Logging;


namespace IXVEVO.GARROLOR.Service
{
	/// <summary>
	/// Static methods dealing with service assemblies and types
	/// </summary>
	public class ServiceAssemblies
	{
		/// <summary>
		/// Shared instance created lazily by Instance; the check and assignment are not locked, so
		/// two first calls may each build an instance, each seeing the override map whole.
		/// </summary>
		static ServiceAssemblies _serviceAssemblies;
		Assembly[] _assemblies;
		/// <summary>
		/// Static, so the override map is built once by whichever instance is constructed first and
		/// shared by all later instances. It is set only once the scan is complete, so a scan that
		/// throws is made again by the next instance.
		/// </summary>
		static Dictionary<IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes, Type> _overrideTrimMainObjects;

		/// <summary>
		/// Keep a Singleton of ourselves.
		/// </summary>
		public static ServiceAssemblies Instance
		{
			get 
			{ 
				if (_serviceAssemblies == null)
					_serviceAssemblies = new ServiceAssemblies();
				return _serviceAssemblies;
			}
		}

		/// <summary>
		/// CTOR
		/// </summary>
		public ServiceAssemblies()
		{
			LogManager.GetLogger(typeof(ServiceAssemblies));
			List<Assembly> assemblies = new List<Assembly>();
			assemblies.Add(this.GetType().Assembly);
			// Any failure while reading configuration or loading a plug-in abandons the remaining
			// plug-ins; assemblies added before the failure are kept.
			try
			{
				foreach (PluginAssemblies pluginAssemblies in ServiceDefaults.Instance.PluginAssemblies)
				{
					assemblies.Add(Assembly.Load(pluginAssemblies.Name));
				}
			}
			catch // there may not be any extended assemblies so don't care
			{
			}
			_assemblies = assemblies.ToArray();

			// Every concrete TrimMainObject type found is instantiated once, just to read its
			// TrimType key.
			if (_overrideTrimMainObjects == null)
			{
				// Load any configuration-based overriding types.
				var overrideTrimMainObjects = new Dictionary<IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes, Type>(); 
				try
				{
					foreach (var assembly in this.Assemblies)
					{
						foreach (var type in assembly.GetTypes())
						{
							if (typeof(IXVEVO.GARROLOR.ServiceModel.TrimMainObject).IsAssignableFrom(type))
							{
								// Needs a public parameterless constructor; an abstract type here
								// would throw and stop the scan.
								IXVEVO.GARROLOR.ServiceModel.TrimMainObject tmo = Activator.CreateInstance(type) as IXVEVO.GARROLOR.ServiceModel.TrimMainObject;
								// Add throws on a duplicate key, so two types reporting the same
								// TrimType fail construction.
								overrideTrimMainObjects.Add(tmo.TrimType, type);
							}
						}
					}
				}
				catch (ReflectionTypeLoadException ex)
				{
					// Gathers every loader message, plus the fusion log for missing files, so the
					// thrown exception names each assembly that failed to resolve.
					StringBuilder sb = new StringBuilder();
					foreach (var loaderException in ex.LoaderExceptions)
					{
						sb.AppendLine(loaderException.Message);
						var fileNotFoundException = loaderException as System.IO.FileNotFoundException;
						if (fileNotFoundException != null && !string.IsNullOrEmpty(fileNotFoundException.FusionLog))
						{
							sb.AppendLine("Fusion log: " + fileNotFoundException.FusionLog);
						}
					}
					throw new ApplicationException(sb.ToString());
				}
				_overrideTrimMainObjects = overrideTrimMainObjects;
			}
		}

		/// <summary>
		/// Our gateway into the service layer. It might be overriden, in which case we use that type, or we can revert to our native facade.
		/// </summary>
		/// <param name="trimType"></param>
		/// <param name="forRef"></param>
		/// <returns></returns>
		public ITrimObject NewTrimObject(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType, bool forRef = false)
		{
			// Reference requests always bypass overrides and build the native "<Type>Ref" class.
			if (!forRef && _overrideTrimMainObjects.ContainsKey(trimType))
			{
				Type type = _overrideTrimMainObjects[trimType];
				ObjectHandle handle = Activator.CreateInstance(type.Assembly.FullName, type.FullName);
				return (handle).Unwrap() as ITrimObject;
			}
			else
			{
				// Builds the class name from the Record namespace plus the enum name, e.g.
				// Location with forRef gives "...ServiceModel.LocationRef"; a missing class makes
				// CreateInstance throw.
				ObjectHandle handle = Activator.CreateInstance(typeof(IXVEVO.GARROLOR.ServiceModel.Record).Assembly.FullName, typeof(IXVEVO.GARROLOR.ServiceModel.Record).Namespace + "." + trimType + (forRef ? "Ref" : ""));
				return (handle).Unwrap() as ITrimObject;
			}
		}

		public Type GetOverridingType(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType)
		{
			// Returns null when no configured assembly overrides this type.
			return _overrideTrimMainObjects.ContainsKey(trimType) ? _overrideTrimMainObjects[trimType]: null;
		}

		/// <summary>
		/// The assemblies that this service is based on.
		/// </summary>
		public Assembly[] Assemblies
		{
			get { return _assemblies; }
		}

		/// <summary>
		/// Lazily walks every type in every loaded assembly; a load failure surfaces during
		/// enumeration.
		/// </summary>
		IEnumerable<Type> getTypes()
		{
			foreach (var assembly in _assemblies)
			{
				foreach (var type in assembly.GetTypes())
				{
					yield return type;
				}
			}
		}

		/// <summary>
		/// Handle the reconfiguration of any types that need to setup this way
		/// </summary>
		/// <param name="appHost"></param>
		public void Reconfigure(IAppHost appHost)
		{
			// Each implementing type is instantiated and configured once per call, so calling
			// twice configures twice.
			foreach (var type in getTypes())
			{
				// Excludes the interface itself, which cannot be instantiated; other abstract
				// implementers would still fail here.
				if (typeof(IReconfigure).IsAssignableFrom(type)
						&& type != typeof(IReconfigure))
				{
					IReconfigure reconfigurable = Activator.CreateInstance(type) as IReconfigure;
					reconfigurable.Configure(appHost);
				}
			}
		}
	}
}
