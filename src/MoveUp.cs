using UnityEngine;

public class MoveUp : MonoBehaviour
{
    private float speed = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Rises 1 unit per second; this script sets no upper limit.
        transform.Translate(Vector3.up * speed * Time.deltaTime);
    }
}
