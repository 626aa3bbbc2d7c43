// Stand-in for DOTween: src/ only names its namespace in `using DG.Tweening;` lines, so the
// namespace exists with a placeholder type and nothing else.
namespace DG.Tweening {
	internal static class NamespacePlaceholder { }
}
