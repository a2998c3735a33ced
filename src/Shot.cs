/*
 * Controls a fired projectile from launch to impact. Start sets its forward velocity, its damage
 * from Constants.control, and the firing sound for normal, homing or machine-gun mode. A homing
 * shot stops its rigidbody and steers with a NavMeshAgent toward the target chosen by
 * FindClosestEnemy each frame, preferring living enemies, then obstacles, then bombs. Trigger hits
 * damage enemies or collect pickups, while physics collisions damage obstacles and detonate bombs.
 * Each of these endings goes through RemoveShot, which hides the shot and stops its collisions
 * before destroying it two seconds later.
 */
using UnityEngine;

public class Shot : MonoBehaviour
{

    public float speed;
    public GameObject burst;

    [Header("Sounds for firing and hitting objects")]
    public AudioClip[] shotSounds;
    public AudioClip smartShotSound;
    public AudioClip[] machineGunSounds;
    public AudioClip bombHit, obstacleHit, machineGunItem, firewallItem, freezerItem;

    public AudioClip[] coinItems;
    public AudioClip smartShotItem;
    public AudioClip heartItem;

    public AudioSource audioSource;

    NavMeshAgent nav;

    public bool homing;
    float startHoming;
    ItemManager itemManager;

    /// <summary>
    /// Makes a homing shot use up one smart-ammo count only once, on its first frame of homing.
    /// </summary>
    bool fired;

    bool hitTarget;
    PlayerInfo levelSettings;
    int shotDamage;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        nav = GetComponent<NavMeshAgent>();
        // Velocity is set only here, so a non-homing shot then flies by physics alone.
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
        itemManager = GameObject.FindGameObjectWithTag("Manager").GetComponent<ItemManager>();
        levelSettings = GameObject.FindGameObjectWithTag("LevelInfo").GetComponent<PlayerInfo>();

        shotDamage = Constants.control.shotDamage + Constants.control.damageBonus;
        int shotSoundNumber = Random.Range(0, shotSounds.Length);
        audioSource.clip = shotSounds[shotSoundNumber];

        if (homing)
        {
            audioSource.clip = smartShotSound;
        }
        if (Constants.control.machineGunOn)
        {
            shotSoundNumber = Random.Range(0, machineGunSounds.Length);
            audioSource.clip = machineGunSounds[shotSoundNumber];
        }
        audioSource.Play();
    }

    void Update()
    {
        // FindClosestEnemy runs twice per frame for a homing shot, and every call first hides all
        // enemies' target images before the chosen one is shown again below.
        if (homing && FindClosestEnemy() != null)
        {
            // Zeroing the velocity hands movement over to the NavMeshAgent.
            GetComponent<Rigidbody>().velocity = transform.forward * 0f;
            nav.enabled = true;
            GameObject whichEnemy = FindClosestEnemy();
            // The marker is shown only while enemies remain and while this shot has not been
            // removed.
            if (itemManager.enemiesRemaining > 0 && whichEnemy.tag == "Enemy" && whichEnemy.GetComponent<EnemyMovement>().targetImage != null && !hitTarget)
                whichEnemy.GetComponent<EnemyMovement>().targetImage.SetActive(true);
            nav.SetDestination(whichEnemy.transform.position);

            if (!fired)
            {
                fired = true;
                itemManager.smartAmmoQuantity--;
            }

        }
        else if (homing && FindClosestEnemy() == null)
        {
            RemoveShot();
        }

        // Shots that travel behind z = -1 are removed.
        if (transform.position.z < -1f)
        {
            RemoveShot();
        }

        // Every shot still in flight is removed once no enemies remain.
        if (itemManager.enemiesRemaining <= 0)
        {
            RemoveShot();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Each listed tag ends the shot; BackWall also resets the combo, and most pickups pick
        // their own sound clip below.
        if (other.tag == "BackWall" || other.tag == "EnemyTrigger" || other.tag == "Obstacle" || other.tag == "Freezer" || other.tag == "Coin" || other.tag == "MachineGun" ||
           other.tag == "SmartShotItem" || other.tag == "FirewallItem" || other.tag == "HeartItem")
        {
            RemoveShot();

            if (other.tag == "BackWall")
            {
                Constants.control.comboCount = 0;
                itemManager.comboText.text = string.Empty;
            }

            if (other.tag == "EnemyTrigger")
            {
                // Shortens the trail to 0.05 seconds so it vanishes quickly behind the stopped
                // shot.
                GetComponent<TrailRenderer>().time = 0.05f;
                EnemyHealth enemyHealth = other.GetComponent<EnemyHealth>();
                if (homing)
                {
                    // Homing shots deal double damage, e.g. a base of 2 plus a bonus of 1 gives 6.
                    enemyHealth.DamageEnemy(shotDamage * 2);
                }
                else
                {
                    enemyHealth.DamageEnemy(shotDamage);
                }

                EnemyMovement enemy = other.GetComponentInParent<EnemyMovement>();
                enemy.hit = true;
                if (enemy.targetImage != null)
                {
                    enemy.targetImage.SetActive(false);
                }
            }
            else if (other.tag == "Coin")
            {
                Coin coin = other.GetComponentInChildren<Coin>();
                coin.CollectCoin();
                print("Coin!");
                audioSource.clip = coinItems[Random.Range(0, coinItems.Length)];
            }
            else if (other.tag == "MachineGun")
            {
                MachineGun machineGun = other.GetComponent<MachineGun>();
                machineGun.Collected();
                itemManager.ShowPrompt("MachineGun");
                audioSource.clip = machineGunItem;
            }
            else if (other.tag == "Freezer")
            {
                Freezer freezer = other.GetComponent<Freezer>();
                freezer.FreezeEnemies();
                itemManager.ShowPrompt("Freezer");
                audioSource.clip = freezerItem;
            }
            else if (other.tag == "SmartShotItem")
            {
                SmartShotItem smartShot = other.GetComponent<SmartShotItem>();
                smartShot.EnableSmartShots();
                Constants.control.smartShotOn = true;
                // Copies the configured smart-ammo count into ItemManager, then refreshes the
                // player's ammo HUD through PlayerAim.
                itemManager.smartAmmoQuantity = Constants.control.smartAmmoQuantity;
                levelSettings.player.GetComponentInChildren<PlayerAim>().UpdateAmmo();
                itemManager.ShowPrompt("SmartShot");
                audioSource.clip = smartShotItem;
            }
            else if (other.tag == "FirewallItem")
            {
                FirewallItem firewall = other.GetComponent<FirewallItem>();
                firewall.EnableFirewall();
                Constants.control.firewallOn = true;
                itemManager.ShowPrompt("Firewall");
                audioSource.clip = firewallItem;
            }
            else if (other.tag == "HeartItem")
            {
                HeartItem heart = other.GetComponent<HeartItem>();
                heart.Collected();
                audioSource.clip = heartItem;
            }
            else if (other.tag == "Obstacle")
            {
                audioSource.clip = obstacleHit;
            }

            // Enemy and back-wall hits play no sound here; each other listed tag has just set its
            // clip.
            if (other.tag != "EnemyTrigger" && other.tag != "BackWall")
            {
                audioSource.Play();
            }
        }

        // A burst spawns for any trigger except TutorialTrigger, including triggers that do not
        // end the shot.
        if (other.tag != "TutorialTrigger")
        {
            ShotBurst(transform.position);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject other = collision.gameObject;
        if (other.tag == "Obstacle")
        {
            Obstacle obstacle = other.GetComponent<Obstacle>();
            obstacle.TakeDamage(shotDamage);
            RemoveShot();
            // A homing shot that hits an obstacle turns its carving back on, undoing
            // FindClosestEnemy's change, and then stops homing.
            if (homing)
            {
                Obstacle obscarve = other.GetComponent<Obstacle>();
                NavMeshObstacle obscarve2 = obscarve.GetComponent<NavMeshObstacle>();
                obscarve2.carving = true;
                nav.enabled = false;
                homing = false;
            }

        }
        else if (other.tag == "Bomb")
        {
            Bomb bomb = other.GetComponent<Bomb>();
            // A bomb whose counter is already running is not detonated again.
            if (!bomb.counter.enabled)
            {
                bomb.Detonate();
            }
            RemoveShot();
        }

        // A burst appears on any collision except with PlayerParts.
        if (other.tag != "PlayerParts")
        {
            ShotBurst(transform.position);
        }
    }

    void RemoveShot()
    {
        // hitTarget stops Update from showing enemy markers again; the object stays hidden and
        // non-colliding for 2 seconds before it is destroyed.
        hitTarget = true;
        GetComponent<Renderer>().enabled = false;
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        GetComponent<Rigidbody>().detectCollisions = false;
        Destroy(gameObject, 2f);
    }

    void ShotBurst(Vector3 contactPoint)
    {
        Instantiate(burst, contactPoint, transform.rotation);
    }

    /// <summary>
    /// Returns the nearest enemy whose EnemyHealth is above 0. Only if none qualifies does it
    /// search obstacles, and then bombs, returning null when all three searches find nothing. As a
    /// side effect it hides every enemy's target image.
    /// </summary>
    GameObject FindClosestEnemy() {
        GameObject[] enemies =
            GameObject.FindGameObjectsWithTag("Enemy");
        GameObject closest = null;
        float distance = Mathf.Infinity;
        foreach (GameObject thisEnemy in enemies) {
            if (thisEnemy.GetComponent<EnemyMovement>().targetImage != null)
            {
                thisEnemy.GetComponent<EnemyMovement>().targetImage.SetActive(false);
            }
            EnemyHealth thisHealth = thisEnemy.GetComponentInChildren<EnemyHealth>();
            // Dead enemies that are still tagged Enemy are skipped.
            if (thisHealth.currentHealth > 0)
            {
                float thisDistance = Vector3.Distance(transform.position, thisEnemy.transform.position);
                if (thisDistance < distance)
                {
                    distance = thisDistance;
                    closest = thisEnemy;
                }
            }
        }

        // distance is still infinite here, so the first obstacle always qualifies.
        if (closest == null)
        {
            GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
            foreach (GameObject thisObstacle in obstacles)
            {
                float thisDistance = Vector3.Distance(transform.position, thisObstacle.transform.position);
                if (thisDistance < distance)
                {
                    distance = thisDistance;
                    closest = thisObstacle;
                    // An obstacle within 2 units stops carving the NavMesh, so the agent can path
                    // right up to it.
                    if (distance < 2f)
                    {
                        Obstacle obscarve = thisObstacle.GetComponent<Obstacle>();
                        NavMeshObstacle obscarve2 = obscarve.GetComponent<NavMeshObstacle>();
                        obscarve2.carving = false;
                    }
                }
            }
        }

        if (closest == null)
        {
            GameObject[] bombs = GameObject.FindGameObjectsWithTag("Bomb");
            foreach (GameObject thisBomb in bombs)
            {
                float thisDistance = Vector3.Distance(transform.position, thisBomb.transform.position);
                if (thisDistance < distance)
                {
                    distance = thisDistance;
                    closest = thisBomb;
                }
            }
        }

        return closest;
    }
}
