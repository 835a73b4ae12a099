/*
 * Removes the platform object's children at random, one every three seconds, while it has more
 * than 20 children and the player's game is not over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecayingPlatforms : MonoBehaviour
{
    private PlayerMovement playerMovementScript;
    private Vector3 _originalPosition;

    private void Awake()
    {
        // This needs a scene object named SpawnManager whose player reference already holds the
        // PlayerMovement component.
        playerMovementScript = GameObject.Find("SpawnManager").GetComponent<SpawnManager>().player.GetComponent<PlayerMovement>();
        _originalPosition = transform.position;
    }

    private void Start()
    {
        StartCoroutine(PlatformDecayCountdownRoutine());
    }

    private IEnumerator PlatformDecayCountdownRoutine()
    {
        // The condition is tested only before each wait, so the loop stops once either condition
        // fails.
        while (transform.childCount > 20 && !playerMovementScript.gameOver)
        {
            yield return new WaitForSeconds(3f);
            Destroy(transform.GetChild(Random.Range(0, transform.childCount)).gameObject);
        }
    }
}
