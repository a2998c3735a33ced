/*
 * Drives the player's cannon: while the mouse button is held it aims toward the cursor on the
 * ground plane, it fires on release, and in machine-gun mode it also fires every 0.15 seconds
 * while held. Start derives fullAmmo from Constants.control plus a bonus and finds PlayerHealth
 * through the LevelInfo object. Update does nothing once the player is dead, the game is paused or
 * the game is over. Ammo refills one round per reloadTime, and only normal mode spends ammo.
 * UpdateAmmo refreshes the counter text, slider and text colour, and Shot also calls it when a
 * smart-shot item is collected.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerAim : MonoBehaviour
{

    public GameObject shot;
    public GameObject smartShot;
    public GameObject barrelEnd;
    public GameObject cannon;
    public Light muzzleFlash;

    public float maxRotation;
    float minRotation;

    public bool machineGun;
    public int fullAmmo;
    public float reloadTime;
    public bool smartShotEnabled;



    public Animator cannonAnim;
    public GameObject PlayerFire;
    PlayerHealth playerHealth;
    float reloadTimer;
    float machineGunTime;

    //HUD
    public int ammo;

    public Text HUDAmmoText;

    public Slider ammoSlider;

    float flashTimer;
    bool mouseDown;

    float camRayLength = 100f;
    PlayerInfo levelSettings;

    void Start()
    {
        // The aim limit is symmetric, e.g. maxRotation 60 allows yaw from -60 to 60 degrees.
        minRotation = -1f * maxRotation;
        fullAmmo = Constants.control.FullAmmo + Constants.control.ammoBonus;
        ammo = fullAmmo;
        levelSettings = GameObject.FindGameObjectWithTag("LevelInfo").GetComponent<PlayerInfo>();
        playerHealth = levelSettings.playerHealthHolder.GetComponent<PlayerHealth>();
        HUDAmmoText.text = ammo.ToString();
        barrelEnd.GetComponent<Renderer>().enabled = false;
        cannon.GetComponent<Renderer>().enabled = false;
        // Overrides any Inspector value, so one round returns every quarter second.
        reloadTime = 0.25f;
    }

    void Update()
    {
        if (!playerHealth.isDead && !Constants.control.paused && !Constants.control.gameOver)
        {
            if (ammo < fullAmmo)
            {
                // The timer advances only while ammo is short; e.g. refilling from 0 to a fullAmmo
                // of 10 takes 2.5 seconds.
                reloadTimer += Time.deltaTime;

                if (reloadTimer >= reloadTime)
                {
                    ammo++;
                    UpdateAmmo();
                    reloadTimer = 0;
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                mouseDown = true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                mouseDown = false;
                Shoot();
            }

            if (mouseDown)
            {
                Turning();

                if (Constants.control.machineGunOn)
                {
                    machineGunTime += Time.deltaTime;
                    if (machineGunTime >= 0.15f)
                    {
                        machineGunTime = 0f;
                        Shoot();
                    }
                }
            }

            if (muzzleFlash.enabled)
            {
                flashTimer += Time.deltaTime;

                if (flashTimer >= 0.1)
                {
                    muzzleFlash.enabled = false;
                }
            }
        }
    }
    void Turning()
    {
        Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        Plane groundPlane = new Plane(Vector3.up, Vector3.zero);
        float rayLength;

        if (groundPlane.Raycast(cameraRay, out rayLength))
        {
            Vector3 pointToLook = cameraRay.GetPoint(rayLength);
            Vector3 playerToMouse = pointToLook - transform.position;
            // Atan2(x, z) measures yaw from the +Z axis, so a point straight ahead gives 0 and one
            // directly to the right gives 90 before clamping.
            float angle = Mathf.Atan2(playerToMouse.x, playerToMouse.z) * Mathf.Rad2Deg;
            if (angle > maxRotation) angle = maxRotation;
            else if (angle < minRotation) angle = minRotation;
            transform.rotation = Quaternion.Euler(0, angle, 0);
        }
    }

    void Shoot()
    {
        // Normal mode needs a round, so with neither special mode on and ammo at 0, releasing the
        // button fires nothing.
        if (!Constants.control.machineGunOn && !Constants.control.smartShotOn && ammo >= 1)
        {
            ammo -= 1;
            UpdateAmmo();
            MakeShot();
        }
        else if (Constants.control.machineGunOn || Constants.control.smartShotOn)
        {
            MakeShot();
            UpdateAmmo();
        }
    }

    void MakeShot()
    {
        muzzleFlash.enabled = true;
        flashTimer = 0;
        GameObject thisShot;
        if (Constants.control.smartShotOn)
        {
            thisShot = smartShot;
        }
        else
        {
            thisShot = shot;
        }
        Instantiate(thisShot, barrelEnd.transform.position, barrelEnd.transform.rotation);
        cannonAnim.SetTrigger("Shoot");
    }

    public void UpdateAmmo()
    {

        if(Constants.control.machineGunOn)
        {
            // Machine-gun mode pins ammo at full, which also stops the reload timer in Update from
            // accumulating.
            ammo = fullAmmo;
        }

		else if(!Constants.control.smartShotOn)
        {
            HUDAmmoText.text = ammo.ToString();
            ammoSlider.maxValue = fullAmmo;
            ammoSlider.value = ammo;
        }

		// Colour bands: 0 is red, up to half of fullAmmo is yellow, and above that is white; e.g.
		// with fullAmmo 10, ammo 5 shows yellow.
		if (ammo == 0)
        {
            HUDAmmoText.color = Color.red;
		}
        else if (ammo <= fullAmmo * 0.5)
        {
            HUDAmmoText.color = Color.yellow;
        }
        else
        {
            HUDAmmoText.color = Color.white;
        }

        // In normal mode the coloured text is then hidden, and the slider set above shows the
        // ammo.
        if(!Constants.control.machineGunOn && !Constants.control.smartShotOn)
        {
            HUDAmmoText.color = Color.clear;
        }
    }
    public void StartVoxieJump()
    {
        cannonAnim.SetTrigger("Intro");
        print("cannon move voxie");
    }
}
