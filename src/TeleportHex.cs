/*
 * Toggles a hex marker so exactly one of its valid and invalid objects shows.
 */
using UnityEngine;

public class TeleportHex : MonoBehaviour
{

    public GameObject valid;
    public GameObject invalid;

    public void SetValid(bool isValid)
    {
        valid.SetActive(isValid);
        invalid.SetActive(!isValid);
    }
}
