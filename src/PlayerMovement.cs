/*
 * Moves the player sideways from the horizontal axis and lets it jump with Space or W and crouch
 * with LeftControl or S, but only while grounded. A jump sets isOnGround false, and touching a
 * Platforms-tagged object sets it true again. Each state change goes through
 * ChangeSpriteAndCollider, which swaps the sprite and enables one of three colliders. Falling
 * below y -4 or touching a CircleofDoom-tagged object sets the public gameOver flag and
 * deactivates the player. SpawnManager and DecayingPlatforms read that flag, and
 * SpawnManager.ResetGame clears it.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public Rigidbody2D playerRb2D;
    [SerializeField] private BoxCollider2D crouchingCollider, idlingCollider, jumpingCollider;
    private float speed = 2.0f;
    private bool isOnGround = true;
    private float jumpForce = 300.0f;
    private float gravityModifier = 1.0f;
    private float bottomBound = -4.0f;
    private float horizontalInput;
    private bool isCrouching;
    public bool gameOver;

    public Sprite jumpingSprite;
    public Sprite idlingSprite;
    public Sprite crouchingSprite;

    public SpriteRenderer spriteRenderer;


    // Start is called before the first frame update
    void Start()
    {
        playerRb2D = GetComponent<Rigidbody2D>();
        // Physics2D.gravity is scene-wide, so a modifier other than 1 would scale gravity for
        // every 2D body, not just the player.
        Physics2D.gravity *= gravityModifier;
    }

    // Update is called once per frame
    void Update()
    {
        horizontalInput = Input.GetAxis("Horizontal");
        // The axis value runs from -1 to 1, so the top speed is 2 units per second, applied to the
        // transform rather than the rigidbody.
        transform.Translate(Vector3.right * horizontalInput * Time.deltaTime * speed);
        if (isOnGround) {
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W))
                {
                 playerRb2D.AddForce(Vector3.up * jumpForce);
                 spriteRenderer.sprite = jumpingSprite;
                 isOnGround = false;
                }
                if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.S))
                {
                 isCrouching = true;
                 ChangeSpriteAndCollider();
                }
                else if (crouchingCollider.enabled)
                {
                 // After the crouch keys are released, isCrouching is already false, so this call
                 // restores the idle collider. It repeats only while the crouch collider is still
                 // enabled.
                 ChangeSpriteAndCollider();
                }
        }

        if(transform.position.y < bottomBound)
        {
            // Deactivating the object stops its Update, so this check does not fire again until
            // the player is reactivated.
            gameObject.SetActive(false);
            gameOver = true;
            Debug.Log("Game Over!");
        }
    }
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Platforms"))
        {
            // Landing is the only way to make jumping possible again.
            isOnGround = true;
            ChangeSpriteAndCollider();
        }
        else if (collision.gameObject.CompareTag("CircleofDoom"))
        {
            gameOver = true;
            Debug.Log("Game Over!");
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The idle or jumping state is chosen from isOnGround, and crouching then overrides it. After
    /// each call exactly one of the three colliders is enabled.
    /// </summary>
    private void ChangeSpriteAndCollider() 
    { 
        if (isOnGround)
        {
            spriteRenderer.sprite = idlingSprite;
            jumpingCollider.enabled = false;
            idlingCollider.enabled = true;
            crouchingCollider.enabled = false;

        }
        else 
        { 
            spriteRenderer.sprite = jumpingSprite;
            idlingCollider.enabled = false;
            jumpingCollider.enabled = true;
            crouchingCollider.enabled = false;
        }

        if (isCrouching)
        {
            spriteRenderer.sprite = crouchingSprite;
            jumpingCollider.enabled = false;
            idlingCollider.enabled = false;
            crouchingCollider.enabled = true;
            // isCrouching is used up here, so a crouch lasts only while the key is held and sets
            // it again every frame.
            isCrouching = false;
        }
    }
}
