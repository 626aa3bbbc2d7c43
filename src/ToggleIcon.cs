/*
 * Swaps this object's Image sprite between OnIcon and OffIcon, using the Image cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleIcon : MonoBehaviour {

    private Image image;
    public Sprite OnIcon;
    public Sprite OffIcon;

    void Awake() { image = GetComponent<Image>(); }
    public void SetToggle(bool on) { image.sprite = on ? OnIcon : OffIcon; }
}
