/*
 * Finds the first loaded T whose PhotonView belongs to another client; returns null when there is
 * no such object.
 */
using UnityEngine;

public static class NetworkUtil
{
  public static T RetrieveOpponentController<T>() where T : MonoBehaviour
  {
    T[] controllers = Object.FindObjectsOfType<T>();

    for (int i = 0; i < controllers.Length; ++i)
    {
      PhotonView controllerPV = controllers[i].GetComponent<PhotonView>();
      if (controllerPV != null && !controllerPV.isMine)
      {
        return controllers[i];
      }
    }

    return null;
  }
}
