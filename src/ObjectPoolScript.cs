/*
 * Keeps a queue of inactive copies of a prefab, so they can be handed out and taken back instead
 * of created each time. Start fills the queue only when the power that matches pooledObjectType is
 * unlocked in the saved game data. GetPooledObject then dequeues and activates an instance, and
 * ReturnToPool deactivates it and puts it back in the queue after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPoolScript : MonoBehaviour {

	
	public GodProType pooledObjectType;
	public GameObject pooledObject;
	public int pooledAmount;
	public string objectName;

    public Queue<GameObject> pooledObjects;

	void Awake () {
	}

	void Start () 
    {
		// A non-positive amount only logs a warning. Start carries on, and the fill loop runs zero
		// times.
		if (pooledAmount<=0) 
        {
			print("PooledAmount in "+ name +" must be >0");
		}
        
        pooledObjects = new Queue<GameObject>();

        // Types outside the three listed cases leave this false, so their pool is never prefilled.
        bool isUnlockPower = false;
        switch(pooledObjectType)
        {
            case GodProType.fireballs:
                isUnlockPower = GameDelegate.instance.gameData.unlockDockPower1;
                break;
            case GodProType.arrowrains:
                isUnlockPower = GameDelegate.instance.gameData.unlockDockPower2;
                break;
            case GodProType.lightningsphere:
                isUnlockPower = GameDelegate.instance.gameData.unlockDockPower3;
                break;
        }

		if (isUnlockPower)
        {
			instantiateObjIntoPool();
		}
	}

    private void instantiateObjIntoPool() {
        for (int i = 0; i < pooledAmount; i++) {
            GameObject obj = Instantiate(pooledObject);
            if (objectName != string.Empty) {
                obj.name = objectName;
            }
            obj.SetActive(false);
            pooledObjects.Enqueue(obj);
        }
    }

	public GameObject GetPooledObject()
    {
		// An empty queue gets one new instance before dequeuing. The caller always receives an
		// active object, and the pool grows past pooledAmount when more are out at once.
		if (pooledObjects.Count == 0) {
            GameObject obj = Instantiate(pooledObject);
            if (objectName != string.Empty) {
                obj.name = objectName;
            }
            pooledObjects.Enqueue(obj);
		}
        GameObject pooled = pooledObjects.Dequeue();
        pooled.SetActive(true);
        return pooled;
        
	}

    /// <summary>
    /// This overload waits a default 2 seconds before the object is deactivated and requeued.
    /// </summary>
    public void ReturnToPool(GameObject obj)
    {
		StartCoroutine(delayReturnToPool(obj, 2f));
	}

    public void ReturnToPool(GameObject obj, float delay) {
        StartCoroutine(delayReturnToPool(obj, delay));
    }

    IEnumerator delayReturnToPool(GameObject obj, float delay)
    {
		yield return new WaitForSeconds(delay);
		obj.SetActive(false);
		pooledObjects.Enqueue(obj);
	}
}
