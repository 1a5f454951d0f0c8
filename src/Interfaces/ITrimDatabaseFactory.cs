/*
 * Contract that opens an ITrimDatabase for a user, GMT parameter and remote IP.
 */
namespace IXVEVO.GARROLOR.Service.Interfaces
{
    public interface ITrimDatabaseFactory
    {
        ITrimDatabase Connect(string authUser, string gmtParameter, string remoteIp);
    }
}
