using UnityEngine;

public class parasite_icon_random_rotation : MonoBehaviour
{

    public float minAngle = -30f;
    public float maxAngle = 30f;
    
    // Use this for initialization
    void Start ()
    {
	
        // Only the Z angle is randomised, between minAngle and maxAngle. X and Y are kept.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, UnityEngine.Random.Range(minAngle, maxAngle));

    }
	
    // Update is called once per frame
    void Update ()
    {
	
    }
}
