/*
 * Builds inactive instances of each configured prefab in Start and hands them out by tag through a
 * static singleton reference. SpawnObject cycles each queue round-robin: the front object moves to
 * the back and is reactivated at the given pose, so once all are in use the oldest is reused.
 * Unknown tags return null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ObjectPooler : MonoBehaviour
{
    [Serializable]
    public class Pool {
        public string tag;
        public GameObject prefab;
        public int size;
    }

    public static ObjectPooler singletonObjectPooler;
    public List<Pool> pools;
    public Dictionary<string, Queue<GameObject>> poolDictionary;

	void Start () {
        singletonObjectPooler = this;
        poolDictionary = new Dictionary<string, Queue<GameObject>>();
        foreach (Pool pool in pools) {
            Queue<GameObject> objectPool = new Queue<GameObject>();
            for (int i = 0; i < pool.size; i++) {
                GameObject obj = Instantiate(pool.prefab);
                obj.SetActive(false);
                objectPool.Enqueue(obj);
            }
            // Dictionary.Add throws on a duplicate tag, so every pool needs its own tag.
            poolDictionary.Add(pool.tag, objectPool);
        }	
	}
	
	public GameObject SpawnObject(string tag, Vector3 position, Quaternion rotation) {
        if (!poolDictionary.ContainsKey(tag))
        {
            return null;
        }
        // Objects never leave the queue, so a pool of size 3 returns A, B, C, A and so on; an
        // empty pool throws on Dequeue.
        GameObject obj = poolDictionary[tag].Dequeue();
        poolDictionary[tag].Enqueue(obj);
        obj.SetActive(true);
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        return obj;
    }
}
