using UnityEngine;

//Attached to Thrust Object
//Adjust Scale of Tip over time
public class ThrusterAnim : MonoBehaviour
{
    public GameObject[] thrustMeshes;
    public Color thrustColour;
    public Vector2 scaleRange;
    public Vector2 alphaRange;
    static Material thrusterMat;
    float xScale = 1;
    float yScale = 1;

    // Use this for initialization
    void Start()
    {      
        // This overwrites any Inspector scaleRange. The tip's z scale flickers between its
        // starting depth and 82% of it; a starting z of 1 gives 0.82 to 1.
        scaleRange.x = transform.localScale.z;
        scaleRange.y = transform.localScale.z * 0.82f;
        // x and y are captured once at Start, so only the depth changes each frame.
        xScale = transform.localScale.x;
        yScale = transform.localScale.y;
    }

    // Update is called once per frame
    void Update()
    {      
        transform.localScale = new Vector3(xScale, yScale, Random.Range(scaleRange.x, scaleRange.y));
    }

    public static void SetupMat()
    {

    }

    public static void UpdateMatAlpha()
    {

    }
}
