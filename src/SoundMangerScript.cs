/*
 * Loads six clips from Resources at Start. It keeps them, together with this object's AudioSource,
 * in static fields, so any script can call PlaySound by name without holding a reference.
 * PlaySound plays the matching clip as a one-shot; a name that matches no case plays nothing.
 */
using UnityEngine;

public class SoundMangerScript : MonoBehaviour
{
    public static AudioClip playerHitSound;
    public static AudioClip fireSound;
    public static AudioClip treeFallSound;
    public static AudioClip jumpSound;
    public static AudioClip enemyDeathSound;
    public static AudioClip hitSound;

    /// <summary>
    /// PlaySound needs this component's Start to have run first, so that this source is set.
    /// </summary>
    static AudioSource audioSrc;

    // Start is called before the first frame update
    void Start()
    {
        playerHitSound = Resources.Load<AudioClip>("playerHit");
        fireSound = Resources.Load<AudioClip>("fire");
        treeFallSound = Resources.Load<AudioClip>("treeFall");
        jumpSound = Resources.Load<AudioClip>("jump");
        enemyDeathSound = Resources.Load<AudioClip>("enemyDeath");
        hitSound = Resources.Load<AudioClip>("hit");

        audioSrc = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static void PlaySound(string clip)
    {
        switch (clip)
        {
            case "fire":
                Debug.Log("FireSound");
                // PlayOneShot lets clips overlap instead of cutting off what the source is already
                // playing.
                audioSrc.PlayOneShot(fireSound);
                break;
            case "playerHit":
                audioSrc.PlayOneShot(playerHitSound);
                break;
            case "treeFall":
                audioSrc.PlayOneShot(treeFallSound);
                break;
            case "jump":
                audioSrc.PlayOneShot(jumpSound);
                break;
            case "enemyDeath":
                audioSrc.PlayOneShot(enemyDeathSound);
                break;
            case "hit":
                audioSrc.PlayOneShot(hitSound);
                break;
        }
    }
}
