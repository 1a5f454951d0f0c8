/*
 * Wraps a database the caller keeps owning: Dispose and ByPassDispose do nothing, so this wrapper
 * never disposes the database.
 */
using IXVEVO.GARROLOR.Service.Interfaces;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
	public class RazorTrimDatabase : ITrimDatabase
	{
        #region Fields

        private Database _database;

		#endregion

		private RazorTrimDatabase(){ }
		public RazorTrimDatabase(Database database)
		{
			_database = database;
		}

		#region ITrimDatabase

		public Database Database
		{
			get { return _database; }
		}
		public void Dispose()
		{			          
		}

		public void ByPassDispose()
		{
		}

		#endregion

	}
}
