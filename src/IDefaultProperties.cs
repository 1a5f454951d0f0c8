namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// The defaults a service applies to its requests (implemented by Defaults, read through
    /// MethodServiceBase.defaults).
    /// </summary>
    public interface IDefaultProperties
    {
    }
}
