using UnityEngine;

public class Rotate : MonoBehaviour
{
    // Start is called before the first frame update

    [SerializeField]
    private float speed = 40f;
    private Rigidbody2D myRb;
    void Awake()
    {
        myRb = GetComponent<Rigidbody2D>();
    }


    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so speed is in degrees per
        // second.
        transform.Rotate(Vector3.forward * speed * Time.deltaTime);
    }
}
