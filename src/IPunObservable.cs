/// <summary>
/// Photon view callback that writes or reads state on a PhotonStream.
/// </summary>
public interface IPunObservable {
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
