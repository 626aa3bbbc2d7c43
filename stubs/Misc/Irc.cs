// Stand-in for the Irc client library: src/ only names its two event argument types in delegate
// signatures.
using System;

namespace Irc {
	public class UserJoinedEventArgs : EventArgs { }
	public class UserLeftEventArgs : EventArgs { }
}
