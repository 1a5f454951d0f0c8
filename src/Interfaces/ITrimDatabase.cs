using System;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service.Interfaces
{
    /// <summary>
    /// Owns an SDK Database; disposing it also releases that Database unless ByPassDispose was
    /// called.
    /// </summary>
    public interface ITrimDatabase : IDisposable
    {
        /// When the TrimDatabase goes out of scope, do not dispose it.
        /// 
        /// This is a hack to be used by the Spawn method,
        /// as the Database still belongs to the Spawner
        /// and the new TrimDatabase should not dispose it.
        void ByPassDispose();

        /// <summary>
        /// The SDK database held by this wrapper.
        /// </summary>
        Database Database { get; }
    }
}
