namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// This interface defines how a calling DLL will create a Config object.
    /// An example is WebConfig, which initializes from the WebConfig file.
    /// We abstract it here to this interface so that a library assuming access doesn't
    /// have to subclass this environment related setup, but can do it separately
    /// in their own host
    /// </summary>
    public interface IConfigFactory
    {
        /// <summary>
        /// Lets each host build its own config.
        /// </summary>
        IConfig GetConfig();
    }
}
