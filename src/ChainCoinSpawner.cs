/*
 * Plays a cash sound and spawns one coin sprite per point gained at this object's position, one
 * per coroutine step. Coins are made from the cSprite prefab of the GamePlaySceneManager on
 * gpsManager and are parented under its tempCoinsContainer.
 */
using UnityEngine;
using System.Collections;

public class ChainCoinSpawner : MonoBehaviour {

    // objects
    public GameObject gpsManager;

    public void coinSpawner(int pointsGain)
    {
        AudioManager.Instance.PlaySfx("cash");
        StartCoroutine(coinAnimSpawn(transform.position, pointsGain));
    }
    
    IEnumerator coinAnimSpawn(Vector3 fullCustomerVect, int pointsGain)
    {
        int pointsToGain = 0;
        // One coin per point, e.g. pointsGain 5 spawns five coins; zero or negative spawns none.
        while (pointsToGain < pointsGain)
        {
            coinsAppearance(fullCustomerVect);
            yield return new WaitForSeconds(0.0001f);
            pointsToGain++;
        }
    }

    // Function for creating coins at the customer's position
    public void coinsAppearance(Vector3 fullCustomerVect)
    {
        // Without a container no coin is made, but the loop still runs.
        if (gpsManager.GetComponent<GamePlaySceneManager>().tempCoinsContainer != null)
        {

            GameObject coins = Instantiate(gpsManager.GetComponent<GamePlaySceneManager>().cSprite);
            coins.transform.parent = gpsManager.GetComponent<GamePlaySceneManager>().tempCoinsContainer.gameObject.transform;
            Vector3 fullTransform = new Vector3(fullCustomerVect.x, fullCustomerVect.y, 0);
            coins.transform.position = fullTransform;
        }        
    }
}
