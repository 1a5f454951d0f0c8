namespace IXVEVO.GARROLOR.Framework.Services.Util
{
    /// <summary>
    /// Home of the argument checks of the service. The files alias it
    /// (<c>using Throw = ...Util.Throw;</c>) and call none yet.
    /// </summary>
    public static class Throw
    {
    }
}
