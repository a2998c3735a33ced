using UnityEngine;

public class Cannon : MonoBehaviour {

    public GameObject cannon;
    public GameObject voxieHolder;
    public Animator anim;
    public string VoxieName;
    public string CannonName;
    public Transform BarrelEnd;
    public GameObject player;

    private GameObject voxie;
    private float timer = 0f;

    private Vector3 cannonPosition;

    // Use this for initialization
    void Start()
    {
        //Instantiate the cannon object from resources
        GameObject g = Resources.Load(Constants.control.PlayerCannon) as GameObject;
        // Spawned at the player's position and parented to it, so the cannon moves with the
        // player.
        cannon = Instantiate(g, player.transform.position, Quaternion.identity) as GameObject;
        cannon.transform.parent = player.transform;

        //Search in the cannon prefab hierarchy for the voxie holder and the barrel end
        Transform[] xforms = cannon.GetComponentsInChildren<Transform>();
        // Unmatched names keep whatever the inspector assigned; without a VoxieHolder the voxie
        // spawn below throws.
        foreach (Transform xform in xforms)
        {
            if (xform.gameObject.name == "VoxieHolder")
            {
                voxieHolder = xform.gameObject;
            }
            if (xform.gameObject.name == "BarrelEnd")
            {
                BarrelEnd = xform;
            }
        }

        //Get the animation of the cannon. Need this to animate the cannon when voxies are fired
        anim = cannon.GetComponentInChildren<Animator>();

        //Instantiate the voxie from resources
        GameObject h = Resources.Load(Constants.control.PlayerVoxie) as GameObject;
        // The voxie spawns at VoxieHolder and is parented to it, so it rides along with the
        // barrel.
        voxie = Instantiate(h, voxieHolder.transform.position, Quaternion.identity) as GameObject;
        //Set the scale of the voxie based on the scale of the cannon
        voxie.transform.localScale = cannon.transform.localScale;
        voxie.transform.parent = voxieHolder.transform;

        // Runs after parenting, so this offset is relative to the player.
        cannon.transform.localPosition = new Vector3(0f, -0.435f, 0f);
        // Only the cannon root is checked here, while anim above also searches the children.
        player.GetComponent<PlayerAim>().cannonAnim = cannon.GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Tester()
    {
        print("cannon animation called");
    }
}
