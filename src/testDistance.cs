using UnityEngine;

public class testDistance : MonoBehaviour
{
    public GameObject otherGO;
    //Use this for initialization
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so otherGO must be assigned before play or each frame throws.
        float distance = Vector3.Distance(gameObject.transform.position, otherGO.transform.position);
        if (distance < 0.1f)
        {
            // Logs again on every frame the two objects stay within 0.1 units.
            print("OK");
        }
    }
}
