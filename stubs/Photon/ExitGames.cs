// Stand-in for ExitGames.Client.Photon (Photon's client library): the property Hashtable and the
// registry of custom types that the client serializes.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon {
	public delegate byte[] SerializeMethod(object customObject);
	public delegate object DeserializeMethod(byte[] serializedCustomObject);

	public class Hashtable : Dictionary<object, object> { }

	public class PhotonPeer {
		static readonly Dictionary<byte, Type> customTypes = new Dictionary<byte, Type>();

		/// <summary>False when the code or the type is registered already.</summary>
		public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor) {
			if (customTypes.ContainsKey(code) || customTypes.ContainsValue(customType)) {
				return false;
			}
			customTypes.Add(code, customType);
			return true;
		}
	}
}
