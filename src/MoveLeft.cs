using UnityEngine;

public class MoveLeft : MonoBehaviour
{
    private float speed = 10.0f;
    private float leftBound = -18f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves 10 units per second regardless of frame rate.
        transform.Translate(Vector3.left * speed * Time.deltaTime);

        // Past x = -18 the object is destroyed.
        if (transform.position.x < leftBound)
        {
            Destroy(gameObject);
        }
    }
}
