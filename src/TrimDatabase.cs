/*
 * Owns a pooled database and disposes it once, on explicit Dispose, unless ByPassDispose was
 * called first; the finalizer path never touches it.
 */
using IXVEVO.GARROLOR.Service.Interfaces;
using IXVEVO.GARROLOR.Services.Common;
using IXVEVO.GARROLOR.SDK;
using System;

namespace IXVEVO.GARROLOR.Service
{
	public class TrimDatabase : ITrimDatabase
	{
		bool _bypassDispose;
		Database _poolEntry;
		private TrimDatabase() { }

		public TrimDatabase(Database poolEntry)
		{
			_poolEntry = poolEntry;
		}

		public Database Database { get { return _poolEntry; } }

		#region disposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_bypassDispose) return;

			if (disposing && _poolEntry != null)
			{
				_poolEntry.Dispose();
				// Clearing the field makes a second Dispose a no-op.
				_poolEntry = null;
			}
		}

		public void ByPassDispose()
		{
			// Once set, every later Dispose, including the finalizer, returns early.
			_bypassDispose = true;
		}

		~TrimDatabase()
		{
			Dispose(false);
		}
		#endregion


	}
}
