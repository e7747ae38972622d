// Stands in for the SimpleJSON and Facebook.MiniJSON libraries: the game only has `using` lines for them
// (StoreUtil, LocalDataManager, GameHud). An empty namespace is not emitted into the assembly, so each holds
// an internal placeholder type to make the namespace exist for those `using` lines.
namespace SimpleJSON
{
	internal static class NamespacePlaceholder { }
}

namespace Facebook.MiniJSON
{
	internal static class NamespacePlaceholder { }
}
