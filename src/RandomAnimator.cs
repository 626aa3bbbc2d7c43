/*
 * On each enable, starts Idle at a random point and at a random speed from 0.5 to 2.
 */
using UnityEngine;

public class RandomAnimator : MonoBehaviour
{

    void OnEnable()
    {
        var animatior = GetComponent<Animator>();
        animatior.Play("Idle", -1, UnityEngine.Random.Range(0f, 1f));
        animatior.speed = UnityEngine.Random.Range(0.5f, 2f);
    }
}
