// Stand-in for Photon PUN classic (Photon.MonoBehaviour, Photon.PunBehaviour): the base classes
// whose callbacks PhotonNetwork calls.
namespace Photon {
	/// <summary>
	/// PUN's class also exposes the object's PhotonView through photonView; this stub adds nothing
	/// to Unity's MonoBehaviour.
	/// </summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour { }

	public class PunBehaviour : MonoBehaviour {
		public virtual void OnConnectedToMaster() { }
		public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
		public virtual void OnConnectionFail(DisconnectCause cause) { }
		public virtual void OnDisconnectedFromPhoton() { }
		public virtual void OnJoinedLobby() { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
		public virtual void OnUpdatedFriendList() { }
	}
}
