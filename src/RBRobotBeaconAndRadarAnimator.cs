/*
 * Shows radar and beacon effects on a map robot. Init hides both and subscribes to the
 * controller's events. Each event turns its object on and starts a coroutine that hides it after 2
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class RBRobotBeaconAndRadarAnimator : MonoBehaviour
{

    private RMRobotController robotController;
    public GameObject radar;
    public GameObject beacon;

    public void Init(RMRobotController robotController)
    {
        this.robotController = robotController;
        radar.SetActive(false);
        beacon.SetActive(false);

        robotController.OnRadar += OnRadar;
        robotController.OnBeacon += OnBeacon;
    }

    private void OnRadar()
    {
        radar.SetActive(true);
        StartCoroutine(SetAnimatorInactive(radar, 2.0f));
    }


    private void OnBeacon()
    {
        beacon.SetActive(true);
        StartCoroutine(SetAnimatorInactive(beacon, 2.0f));
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so the delay stretches or shrinks with Time.timeScale.
    /// </summary>
    private IEnumerator SetAnimatorInactive(GameObject animator, float time)
    {
        yield return new WaitForSeconds(time);
        animator.SetActive(false);
    }
}
