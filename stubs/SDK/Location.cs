// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
namespace IXVEVO.GARROLOR.SDK
{
    public class Location : TrimMainObject
    {
        public Location(Database database) : base(database) { }

        public string LogsInAs
        {
            get { return GetNamed<string>(nameof(LogsInAs)); }
            set { SetNamed(nameof(LogsInAs), value); }
        }
    }
}
