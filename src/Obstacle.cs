/*
 * Gives a scene object hit points that bombs and shots wear down, with a colour flash on each hit,
 * a health bar shown briefly after damage, and a scored, exploding destruction. Awake caches the
 * material, its starting colour, the full health and the tagged ItemManager, so it must run before
 * any damage arrives. TakeDamage either subtracts health through ChangeHealth or breaks the
 * obstacle. ChangeHealth resets showHealth, which Update counts back up to hide the bar. The hit
 * flag set in TakeDamage is read and cleared once per frame in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class Obstacle : MonoBehaviour
{

    public int health;
    public Slider healthbar;
    public Image fill, fillBackground;

    public Color hitColor;
    public GameObject obstacleExplosion;
    public int scoreValue;
    public bool indestructible;

    AudioSource audioSource;

    bool hit;
    float hitTimer;
    Color materialStartColor;
    Material material;
    int fullHealth;
    ItemManager manager;
    Rigidbody rb;

    /// <summary>
    /// Starts above the 2-second window so the health bar stays hidden until the first damaging hit
    /// resets it to 0.
    /// </summary>
    float showHealth = 5f;
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        material = GetComponent<Renderer>().material;
        materialStartColor = material.color;
        // Keeps the starting health so the 25% and 50% colour thresholds in TakeDamage scale with
        // each obstacle's own value.
        fullHealth = health;
        healthbar.maxValue = health;
        rb = GetComponent<Rigidbody>();
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<ItemManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // hit is set in TakeDamage and cleared below every frame, so the flash colour holds only
        // for the frame of a hit and then fades back.
        if (hit)
        {
            material.SetColor("_Color", hitColor);
        }
        else
        {
            hit = false;
            // Moves 3 * deltaTime of the remaining way to the start colour each frame, e.g. about
            // 5% per frame at 60 fps, so the fade eases out over roughly a second.
            Color outColor = Color.Lerp(material.color, materialStartColor, 3f * Time.deltaTime);
            material.SetColor("_Color", outColor);
        }

        hit = false;

        // Keeps the bar visible for about 2 seconds after the last hit, since ChangeHealth sets
        // showHealth to 0.
        if (showHealth < 2f)
        {
            fill.GetComponentInChildren<CanvasRenderer>().SetAlpha(1f);
            fillBackground.GetComponentInChildren<CanvasRenderer>().SetAlpha(1f);
            showHealth += Time.deltaTime;
        }
        else
        {
            fill.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
            fillBackground.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
        }
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bomb")
        {
            TakeDamage(Constants.control.BombDamage);
        }
    }

    public void TakeDamage(int damage)
    {
        if (!indestructible)
        {
            // A hit that would bring health to 0 or below destroys the obstacle without subtracting
            // damage, so with health 10 and damage 4 it takes 10, 6, then a third shot to break.
            if (health > damage)
            {
                audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
                audioSource.Play();
                hit = true;
                hitTimer = 0f;
                ChangeHealth(damage);
                // With fullHealth 20, health below 5 turns the fill red and below 10 yellow; above
                // that the fill keeps whatever colour it had.
                if (health < fullHealth * 0.25)
                {
                    fill.color = Color.red;
                    fillBackground.color = Color.black;
                }
                else if (health < fullHealth * 0.5)
                {
                    fill.color = Color.yellow;
                    fillBackground.color = Color.black;
                }
            }

            else
            {
                // Turning the collider off first stops further hits during the 0.1-second delay
                // before Destroy.
                GetComponent<BoxCollider>().enabled = false;

                ObstacleExplosion();
                material.SetColor("_Color", hitColor);
                material.SetColor("_EmissionColor", hitColor);
                Destroy(gameObject, 0.1f);
                manager.obstacleCount++;
				manager.scoreIncrement = scoreValue;
				manager.UpdateScore();

                // Pushes every rigidbody within 1 unit outward, this one included, but only when
                // the obstacle itself has a Rigidbody.
                if (rb != null)
                {
                    float explosionForce = 13f;
                    float radius = 1f;
                    Collider[] colliders = Physics.OverlapSphere(this.gameObject.transform.position, radius);
                    foreach (Collider item in colliders)
                    {
                        Rigidbody rbAdd = item.GetComponent<Rigidbody>();
                        if (rbAdd != null)
                        {
                            rbAdd.AddExplosionForce(explosionForce, gameObject.transform.position, radius, 3.0f);
                        }
                    }
                    print("adding explosion");
                }
            }
        }
    }

    void ChangeHealth(int damage)
    {
        health -= damage;
        healthbar.value = health;
        showHealth = 0f;
    }

    public void ObstacleExplosion()
    {
        print("enemyRotation = " + gameObject.transform.rotation);
        Vector3 newPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.25f, gameObject.transform.position.z);
        Instantiate(obstacleExplosion, newPosition, Quaternion.identity);
    }
}
