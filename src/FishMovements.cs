using UnityEngine;

public class FishMovements : MonoBehaviour
{
    public Vector3 startingPoint;   // Initial position of our boids
    public float maxDist;          // The object's maximum distance from its starting position
    public Vector3 rndShift;        // Here we will store the values for our random vector.

    void Start()
    {
        startingPoint = transform.position;         // The object's position at start
        rndShift = startingPoint + maxDist * Random.insideUnitSphere;  // We store our random vector, it is the starting position+ a random number multiplied by a random sphere and its radius.
        rndShift.y = startingPoint.y;               // We don't want the bois to fly all over the place. Settin Y to be sime as start position.
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, rndShift) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, rndShift, Time.deltaTime);   // This will make our object move to the new position. Change the last number to make them slower/faster.

            //rotation to follow towards the target
            var targetRotation = Quaternion.LookRotation(rndShift - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);

             

        }
        else
        {
            rndShift = startingPoint + maxDist * Random.insideUnitSphere;    // If they reach their destination we create another random vector
            rndShift.y = startingPoint.y;                  // We keep it in range.    
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collision");
        foreach (ContactPoint contact in collision.contacts)
        {
            rndShift = transform.position + maxDist * contact.normal;
            rndShift.y = startingPoint.y; 
        }
    }


}
