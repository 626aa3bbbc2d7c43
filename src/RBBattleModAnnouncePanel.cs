/*
 * A title banner that can be shown or hidden. Both Show and Hide flash the screen white and fade
 * it to clear over FLASH_TIME. Init must run first, and it leaves the panel hidden.
 */
using UnityEngine;
using TMPro;

public class RBBattleModAnnouncePanel : MonoBehaviour 
{
    private Animator animator;
    public TextMeshPro titleLabel;
    private const float FLASH_TIME = 0.5f;

    public void Init()
    {
        animator = GetComponent<Animator>();
        gameObject.SetActive(false);
    }

    public void Show(string title)
    {
        titleLabel.text = title;
        gameObject.SetActive(true);
        UICamera.screenFade.SetColor(Color.white);
        UICamera.screenFade.Fade(Color.clear, FLASH_TIME);
    }

    public void Hide()
    {
        // Hiding also flashes, so the panel disappears behind the same white fade used when it
        // appears.
        gameObject.SetActive(false);
        UICamera.screenFade.SetColor(Color.white);
        UICamera.screenFade.Fade(Color.clear, FLASH_TIME);
    }
}
