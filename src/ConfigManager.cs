namespace IXVEVO.GARROLOR.Service
{
	public class ConfigManager
	{
		/// <summary>
		/// Static and shared by all callers; the setter replaces it for every later GetConfig call.
		/// </summary>
		private static IConfigFactory configFactory;

		/// <summary>
		/// Config Factory provides a way to set your own ConfigFactory
		/// </summary>
		/// <remarks>
		/// <para>
		/// Default config factory uses the new ServiceDefaults class. Just inherit ServiceDefaults to 
		/// create your own configuration options on configSections. 
		/// </para>
		/// </remarks>
		public static IConfigFactory ConfigFactory
		{
			get
			{
				// Lazily creates the default factory on first read; the check is not locked.
				if (configFactory == null)
					configFactory = new ServiceConfigFactory();
				return configFactory;
			}
			set { configFactory = value; }
		}

		/// <summary>
		/// Return the specific config
		/// </summary>
		/// <returns></returns>
		public static IConfig GetConfig()
		{
			// Delegates to whichever factory is current, so a factory set later changes what this
			// returns.
			return ConfigFactory.GetConfig();
		}

	}
}
