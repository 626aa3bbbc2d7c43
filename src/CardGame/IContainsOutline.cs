/*
 * Marks objects that expose a replaceable OutlineRenderer through a settable property.
 */
using CardGame;

namespace CardGame {
	public interface IContainsOutline {
		OutlineRenderer OutlineRenderer { get; set; }
	}
}
