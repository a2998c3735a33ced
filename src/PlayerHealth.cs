/*
 * Tracks the player's health, derived from Constants.control plus a bonus, on a slider whose fill
 * turns yellow at half and red at a quarter. TakeDamage lowers health and either plays a hurt
 * camera trigger and a random hurt sound, or, on first reaching 0, marks the player dead and plays
 * the death effects. A positive amount also raises damaged, which Update copies to
 * ItemManager.damaged and then clears every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerHealth : MonoBehaviour
{
    public int health;
    public int currentHealth;
    public Slider healthBar;
    public Image damageImage;
    public Image fill;
    public bool damaged;
    public float flashSpeed;
    public Color flashColor;
    public AudioClip[] hurtSounds;
    public AudioClip deadSound;
    AudioSource audioSource;

    public bool isDead;

    GameObject mainCamera;
    Animator cameraAnim;
    Material cannonMaterial;
    Color cannonColor;
    ItemManager manager;
    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        health = Constants.control.PlayerHealth + Constants.control.healthBonus;
        currentHealth = health;
        healthBar.maxValue = health;
        healthBar.value = health;

        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        cameraAnim = mainCamera.GetComponent<Animator>();
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<ItemManager>();

    }

    // Update is called once per frame
    void Update()
    {
        if (damaged && !isDead)
        {
            if (!manager.damaged)
            {
                manager.damaged = true;
            }
        }
        damaged = false;
    }

    public void TakeDamage(int amount)
    {
        // A zero or negative amount still changes health but sets no damaged flag and plays no
        // hurt effect.
        if (amount > 0)
        {
            damaged = true;
        }
        currentHealth -= amount;
        healthBar.value = currentHealth;

        // With health 100, 25 or less gives red and 50 or less gives yellow.
        if (currentHealth <= health * 0.25f)
        {
            fill.color = Color.red;

        }
        else if (currentHealth <= health * 0.5f)
        {
            fill.color = Color.yellow;

        }
        else
        {
            fill.color = Color.green;

        }

        // isDead keeps the death effects from repeating when hits keep arriving after death.
        if (currentHealth <= 0 && !isDead)
        {
            isDead = true;
            cameraAnim.SetTrigger("PlayerDead");
            fill.color = Color.clear;
            damageImage.enabled = false;
            Constants.control.levelComplete = false;
            audioSource.clip = deadSound;
            audioSource.Play();
        }

        else if (amount > 0)
        {
            cameraAnim.SetTrigger("PlayerHit");
            audioSource.clip = hurtSounds[UnityEngine.Random.Range(0, hurtSounds.Length)];
            audioSource.Play();
        }

    }

}
