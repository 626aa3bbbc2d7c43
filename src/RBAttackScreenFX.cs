/*
 * Holds the left and right emitters that the attack screen switches per side.
 */
using UnityEngine;

public class RBAttackScreenFX : MonoBehaviour
{
    public GameObject emitterLeft;
    public GameObject emitterRight;
}
