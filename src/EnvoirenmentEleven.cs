/*
 * On Start, switches on the chain object and every obstacle in obstacleList, skipping the chain
 * when unassigned and the list when null or empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvoirenmentEleven : MonoBehaviour
{
    public GameObject chainObejct;
    public List<GameObject> obstacleList;

    void Start()
    {
        if (chainObejct != null)
        {
            chainObejct.SetActive(true);
        }

        if (obstacleList != null && obstacleList.Count > 0)
        {
            foreach (GameObject obstacle in obstacleList)
            {
                obstacle.SetActive(true);
            }
        }
    }
}
