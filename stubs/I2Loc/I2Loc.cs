// Stand-in for I2 Localization: src/ only names its namespace in `using I2.Loc;` lines, so the
// namespace exists with a placeholder type and nothing else.
namespace I2.Loc {
	internal static class NamespacePlaceholder { }
}
