// Stand-in for Unity's scene management (UnityEngine.SceneManagement): src/ only names the namespace in using
// lines, so a placeholder type makes it exist.
namespace UnityEngine.SceneManagement {
	internal static class Placeholder { }
}
