// Stand-in for plug-ins that src/ only names in `using` lines (TouchScript gestures and two Sony
// PS4 save-data plug-ins): each namespace exists with a placeholder type and nothing else.
namespace TouchScript.Gestures {
	internal static class NamespacePlaceholder { }
}

namespace SonyPS4.SaveData {
	internal static class NamespacePlaceholder { }
}

namespace SonyPS4SavedGames {
	internal static class NamespacePlaceholder { }
}
