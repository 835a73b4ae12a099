/*
 * Repeatedly spawns objectToSpawn at x 14, level with the player, starting 5 seconds after Start
 * and then every 1.5 seconds, but only while PlayerMovement.gameOver is false. Pressing R calls
 * ResetGame, which clears gameOver, replaces the Platform object with a fresh prefab copy at its
 * starting position, and puts the player back at its start and reactivates it.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public GameObject objectToSpawn;
    public GameObject objectToDestroy;
    public GameObject player;
    private float startDelay = 5f;
    private float spawnInterval = 1.5f;
    private Vector3 playerStartPosition;
    private PlayerMovement playerMovementScript;
    private Vector3 platformPosition;

    [SerializeField] GameObject platformPrefab;
    private GameObject platform;
    [SerializeField] GameObject playerPrefab;

    // Start is called before the first frame update
    void Start()
    {
     // GameObject.Find finds only active objects, so objects named Platform and Player must be
     // active when Start runs.
     platform = GameObject.Find("Platform");
     playerStartPosition = player.transform.position;
     platformPosition = platform.transform.position;
     // Because the method is invoked by its string name, renaming SpawnCircleofDeath would
     // silently stop spawning.
     InvokeRepeating("SpawnCircleofDeath", startDelay, spawnInterval);
     playerMovementScript = GameObject.Find("Player").GetComponent<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            ResetGame();
        }
    }

    private void SpawnCircleofDeath()
    {
        if (!playerMovementScript.gameOver)
        {
            var newObject = Instantiate(objectToSpawn);
            newObject.transform.position = new Vector2(14, player.transform.position.y);
            spawnInterval = 1.5f;
        }
    }

    public void ResetGame()
    {
        playerMovementScript.gameOver = false;

        Destroy(platform);
        // A fresh copy restores any children that DecayingPlatforms removed and starts its own
        // decay routine again.
        platform = Instantiate(platformPrefab);
        platform.transform.position = platformPosition;

        player.transform.position = playerStartPosition;
        // This reactivates the player, which PlayerMovement deactivated when the game ended.
        player.SetActive(true);

        spawnInterval = 5f;

    }
}
