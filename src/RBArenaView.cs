/*
 * Scales the X offset of the left and right anchors by the camera's aspect over 16:9. On a 4:3
 * screen this gives 1.333 / 1.778 = 0.75, so both anchors move a quarter closer to the center.
 */
using UnityEngine;
using CardGame;
using TMPro;
using UnityEngine.UI;

public class RBArenaView : MonoBehaviour
{
    const float ratio = 16f / 9f;

    public Transform left;
    public Transform right;

    public void Init()
    {
        float camAspect = Camera.main.aspect;

        float mod = camAspect / ratio;
        left.localPosition = Vector3X.MultX(left.localPosition, mod);
        right.localPosition = Vector3X.MultX(right.localPosition, mod);
    }
}
