using UnityEngine;

/// <summary>
/// Spawns a start effect, an end effect and a line renderer, all at startPosition, so the beam
/// begins with zero length. The end then rises until a Destory_Wall tag stops it.
/// </summary>
public class HyperbitBeamScript : MonoBehaviour
{
    //randomization amongst demo prefabs
    [HideInInspector]
    int currentBeam; //random amount to randomly grab a prefab from the array below

    //prefabs
    [Header("Prefabs")]
    public GameObject[] beamLineRendererPrefab; //any amount of line rendering prefabs you want here so they are randomized
    public GameObject[] beamStartPrefab; //any amount of start beam prefabs you want here so they are randomized
    public GameObject[] beamEndPrefab; //any amount of end beam prefabs you want here so they are randomized
    [HideInInspector]
    public GameObject beamStart; //what's put in the beamStartPrefabs
    [HideInInspector]
    public GameObject beamEnd; //what's put in the beamEndPrefabs
    [HideInInspector]
    public GameObject beam; //what's put in the beamPrefabs
    LineRenderer line; //we can call this later anytime to change some things about the line renderer

    /// <summary>
    /// Destroy only takes effect at the end of the frame. This flag makes later Updates return
    /// before they touch the beam again.
    /// </summary>
    bool destroying = false;
    /// <summary>
    /// Static, so every beam shares it. The most recent Start or OnDestroy of any instance sets its
    /// value.
    /// </summary>
    public static bool busy = false;

    //adjustable variables for the beam
    [Header("Adjustable Variables")]
    public float beamEndOffset = 1f; //How far from the raycast hit point the end effect is positioned
    public float textureScrollSpeed = 8f; //How fast the texture scrolls along the beam
    public float textureLengthScale = 3; //Length of the beam texture
    float endPositionY = 21;
    float startPosition = -12.18f;

    // Use this for initialization
    void Start()
    {

        busy = true;
        //choose any random prefab here that you have added as an effect
        currentBeam = Random.Range(0, beamLineRendererPrefab.Length);

        //instantiate the effects
        beamStart = Instantiate(beamStartPrefab[currentBeam], new Vector3(transform.position.x, startPosition, 0), Quaternion.identity);
        // All three use the same random index, so the start and end arrays need at least as many
        // entries as beamLineRendererPrefab.
        beamEnd = Instantiate(beamEndPrefab[currentBeam], new Vector3(transform.position.x, startPosition, 0), Quaternion.identity);
        beam = Instantiate(beamLineRendererPrefab[currentBeam], new Vector3(transform.position.x, startPosition, 0), Quaternion.identity);

        // avoian confusion , make the beam a child object of this object to make things easier
        beamStart.transform.SetParent(transform);
        beamEnd.transform.SetParent(transform);
        beam.transform.SetParent(transform);

        //this is what's actually controlling the Linerenderer to make the beams
        line = beam.GetComponent<LineRenderer>();
    }

    void OnDestroy()
    {
        busy = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (destroying)
            return;

        // Rises about 30 units per second, smoothed against frame spikes.
        beamEnd.transform.position += new Vector3(0, Time.smoothDeltaTime * 30);
        // move the beam end upwards and stretch the beam from the start to it

        Vector3 targetVector = beamEnd.transform.position - beamStart.transform.position;

        ShootBeamInDir(beamStart.transform.position, targetVector);

        // show the beam in scene view so you can visualize it
        Debug.DrawRay(beamStart.transform.position, targetVector, Color.green);

        // Casts straight up over the current beam length and reports only the first collider hit.
        RaycastHit2D hitInfo = Physics2D.Raycast(beamStart.transform.position, Vector2.up, Vector3.Distance(beamStart.transform.position, beamEnd.transform.position));

        if (hitInfo.collider != null)
        {

            Debug.Log("hit.collider.gameObject.tag = " + hitInfo.collider.gameObject.tag);
            switch (hitInfo.collider.tag)
            {
                case "Destory_Wall":
                    Destroy(this.gameObject);
                    destroying = true;
                    break;

                case "Ball":
                    // This runs every frame the ball stays in the ray, not once per contact.
                    Ball.CollisionEvent(gameObject, hitInfo.collider.gameObject,false); 
                    break;
            }
           
        }

    }

    void ShootBeamInDir(Vector3 start, Vector3 dir)
    {
        //We only need two verts of the line renderer, the start and the end.
        line.SetVertexCount(2);
        //Shooting the actual line out
        line.SetPosition(0, start);
        
        beamStart.transform.position = start;

        Vector3 end = beamEnd.transform.position;
        line.SetPosition(1, end); //shooting beam to position of the beam end along the line render
        beamStart.transform.LookAt(beamEnd.transform.position);
        beamEnd.transform.LookAt(beamStart.transform.position);

        //Texture scrolling work done below
        float distance = Vector3.Distance(start, end); //distance from start to end
        // Keeps texel density fixed. With a distance of 9 and a textureLengthScale of 3, the
        // texture tiles 3 times.
        line.sharedMaterial.mainTextureScale = new Vector2(distance / textureLengthScale, 1);
        // This edits the shared material asset, so every renderer using it scrolls too, and the
        // offset keeps growing.
        line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0); //moving starting point along to do scrolling
    }
}
