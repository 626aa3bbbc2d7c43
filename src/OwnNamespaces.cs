// Namespaces of the game's own that src/ names only in `using` lines. Each holds one placeholder
// type, because a namespace with no type in it does not exist for the compiler.
namespace CardGameDef
{
	internal static class NamespacePlaceholder { }
}

namespace UI
{
	internal static class NamespacePlaceholder { }
}

namespace RobotBrawl
{
	internal static class NamespacePlaceholder { }
}

namespace Dalredex
{
	internal static class NamespacePlaceholder { }
}

namespace BRIRIZA.CDS
{
	internal static class NamespacePlaceholder { }
}

namespace UICustomKit
{
	internal static class NamespacePlaceholder { }
}

namespace UC
{
	internal static class NamespacePlaceholder { }
}

namespace RRUI
{
	internal static class NamespacePlaceholder { }
}

namespace Renegade.Scenes.Battle.ViewModel.Tutorial
{
	internal static class NamespacePlaceholder { }
}

namespace RedBattleRobots.View
{
	internal static class NamespacePlaceholder { }
}

namespace RedBattleRobots.Model
{
	internal static class NamespacePlaceholder { }
}

namespace CardGame.Utils
{
	internal static class NamespacePlaceholder { }
}

namespace CardGame.Augments.UI
{
	internal static class NamespacePlaceholder { }
}
