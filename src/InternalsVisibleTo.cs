using System.Runtime.CompilerServices;

// The tests call the internal check-in (Extensions.DoCheckin) the way TrimSDKData does.
[assembly: InternalsVisibleTo("Tests")]
