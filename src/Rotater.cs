using UnityEngine;

public class Rotater : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime, giving 150 degrees per second about z regardless of frame rate; the
        // sign sets the direction.
        transform.Rotate(Vector3.forward * Time.deltaTime * -150);
    }
}
