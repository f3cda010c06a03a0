/*
 * Keeps, for each registered prefab, a set number of copies parented under this object, and hands
 * them out instead of creating new ones. RegisterPoolingObject adds an entry and fills it through
 * UpdatePoolingObject. Instantiate finds the entry by prefab reference and tops it up. It then
 * reuses an idle copy, or, when none is idle, recycles the copy that has been in use longest.
 * Other code reaches the pool through the static Instance set in Awake. Nothing in this class
 * moves a copy from usingList back to poolList.
 */
using System.Collections.Generic;
using UnityEngine;

public class POLGameObjectPool : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds whichever pool woke last and is null until one has woken.
    /// </summary>
    public static POLGameObjectPool Instance;

    [System.Serializable]
    public class POLPoolingObject
    {
        public Transform obj;
        public int poolingNumber = 3;
        public List<Transform> poolList = new List<Transform>();
        public List<Transform> usingList = new List<Transform>();
    }

    public List<POLPoolingObject> poolingObjects = new List<POLPoolingObject>();
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A prefab that is already registered is ignored, even when a different number is passed, so
    /// the first count stays in force.
    /// </summary>
    public void RegisterPoolingObject(Transform obj, int number)
    {
        POLPoolingObject p = FindPoolingObject(obj);
        if (p == null)
        {
            var po = new POLPoolingObject();
            po.obj = obj;
            po.poolingNumber = number;
            poolingObjects.Add(po);
            UpdatePoolingObject(po);
        }
    }



    /// <summary>
    /// Returns null for an unregistered prefab. Idle copies are taken from the end of poolList.
    /// When all copies are busy, usingList[0] (the oldest handed out) is moved to the end and
    /// reused. With poolingNumber 3 and three copies in use, a fourth call repositions the first
    /// copy.
    /// </summary>
    public Transform Instantiate(Transform prefab, Vector3 position, Quaternion rotation)
    {
        POLPoolingObject p = FindPoolingObject(prefab);
        if (p != null)
        {
            UpdatePoolingObject(p);
            Transform obj = null;
            if (p.poolList.Count > 0)
            {
                obj = p.poolList[p.poolList.Count - 1];
                p.poolList.Remove(obj);
                p.usingList.Add(obj);
            }else if (p.usingList.Count > 0)
            {
                obj = p.usingList[0];
                p.usingList.RemoveAt(0);
                p.usingList.Add(obj);
            }
            if(obj != null)
            {
                obj.position = position;
                obj.rotation = rotation;
                // Clearing before Play restarts a reused particle effect from nothing rather than
                // continuing its old particles.
                if(obj.GetComponent<ParticleSystem>())
                {
                    obj.GetComponent<ParticleSystem>().Clear();
                    obj.GetComponent<ParticleSystem>().Play();
                }
                obj.gameObject.SetActive(true);
            }
            return obj;
        }

        return null;
    }

    public void UpdatePoolingObject(POLPoolingObject p)
    {
        // Destroyed Unity objects compare equal to null, so dropping them lets the loop below
        // create replacements up to poolingNumber.
        p.poolList.RemoveAll(m => m == null);
        p.usingList.RemoveAll(m => m == null);
        int n = p.poolList.Count + p.usingList.Count;
        // When poolingNumber is zero or less, no copies are made and Instantiate hands back null.
        while(n < p.poolingNumber)
        {
            // With a single argument this resolves to UnityEngine.Object.Instantiate, not this
            // class's three-argument Instantiate, so there is no recursion.
            Transform tf = Instantiate(p.obj);
            tf.parent = this.transform;
            tf.gameObject.SetActive(false);
            p.poolList.Add(tf);
            n = p.poolList.Count + p.usingList.Count;
        }
    }



    /// <summary>
    /// Compares by reference and returns the first matching entry, or null when none matches.
    /// </summary>
    public POLPoolingObject FindPoolingObject(Transform tf)
    {
        foreach(var p in this.poolingObjects)
        {
            if(p.obj == tf)
            {
                return p;
            }
        }
        return null;
    }
}
