/*
 * Finds the constructor for an object type and is the fallback that creates any unmatched type
 * directly through the database. On first use it scans, by reflection, the assembly that declares
 * ITrimMainObjectConstructor, instantiates each concrete implementation and keeps the list in a
 * static field; Load then returns the first one, in GetTypes order, whose WillConvert accepts the
 * type.
 */
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.SDK;
using ServiceStack;
using System;
using System.Collections.Generic;
using System.Reflection;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimObject = IXVEVO.GARROLOR.ServiceModel.TrimObject;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;

namespace IXVEVO.GARROLOR.Service
{
	public class DefaultTrimMainObjectConverter : BaseTrimMainObjectConverter
	{
		#region TrimMainObjectConstructors

		private static object _locker = new object();

		static List<ITrimMainObjectConstructor> _trimMainObjectConstructors = null;

		public static List<ITrimMainObjectConstructor> TrimMainObjectConstructors
		{
			get
			{
				// The lock makes concurrent first callers wait so the scan runs once.
				lock (_locker)
				{
					if (_trimMainObjectConstructors == null)
					{
						_trimMainObjectConstructors = new List<ITrimMainObjectConstructor>();
						loadTrimMainObjectConstructors();
					}

					return _trimMainObjectConstructors;
				}
			}
		}

		private static void loadTrimMainObjectConstructors()
		{
			var constructorInterface = typeof(ITrimMainObjectConstructor);

			foreach (System.Type t in constructorInterface.Assembly.GetTypes())
			{
				// Interfaces and abstract bases report IsAbstract and are skipped; each concrete
				// type needs a public parameterless constructor for Activator.CreateInstance.
				if (t.HasInterface(constructorInterface) && !t.IsAbstract)
				{
					_trimMainObjectConstructors.Add(Activator.CreateInstance(t) as ITrimMainObjectConstructor);
				}
			}
		}

		#endregion

		public static ITrimMainObjectConstructor Load(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType)
		{
			foreach (var constructor in TrimMainObjectConstructors)
			{
				if (constructor.WillConvert(trimType))
				{
					return constructor;
				}
			}

			return new DefaultTrimMainObjectConverter();
		}

		public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes TypeToConvert
		{
			get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.None; }
		}

		public override TrimMainObject Construct(Database database, TrimObject trimObject)
		{
			return database.NewTrimObject((IXVEVO.GARROLOR.SDK.BaseObjectTypes)trimObject.TrimType);
		}
	}
}
