/*
 * Declares NewSubActivityService, a public class with no members or behaviour.
 */
namespace IXVEVO.GARROLOR.Service
{
    public class NewSubActivityService
    {
    }
}
