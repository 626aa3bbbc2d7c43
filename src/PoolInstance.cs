/*
 * Parks a pooled object, inactive, under its pool manager and brings it back on request. init must
 * come first, since kill reparents to the stored manager. revive restarts the lifetime count, and
 * with diesAfterTime set, Update kills the object once that count exceeds dieTime seconds.
 */
using UnityEngine;

public class PoolInstance : MonoBehaviour
{
    public float dieTime;
    public bool diesAfterTime;

    private GameObject poolManagerGameObject;
    private bool _isAlive;
    private float timeCounter;

    void Update()
    {
        if (_isAlive == true && diesAfterTime == true)
        {
            timeCounter += Time.deltaTime;

            if (timeCounter > dieTime)
                kill();
        }
    }

    public void init(GameObject poolManagerGameObject)
    {
        this.poolManagerGameObject = poolManagerGameObject;
        kill();
    }

    public void kill()
    {
        _isAlive = false;
        gameObject.SetActive(false);
        transform.SetParent(poolManagerGameObject.transform);
    }

    public void revive()
    {
        timeCounter = 0;
        _isAlive = true;
        gameObject.SetActive(true);
    }

    public bool isAlive { get { return _isAlive; } }
}
