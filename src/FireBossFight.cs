/*
 * Runs a fire boss that an arrow can hurt whenever the fight is on, with no shield to gate it.
 * StartFight shows the intro text, and after waitingTime the ring of fire rises and one
 * AttackPattern loop begins: dragons cast fire rays, eruptions follow the player, the ring drops
 * and fireballs are thrown. Each hit lowers HP and raises the ring again. At the two thresholds
 * the loop is stopped, that phase's sizes, counts and timings are loaded and the loop restarts. At
 * zero HP, Death heals the player and deactivates the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FireBossFight : MonoBehaviour
{
    [Header("Boss stats: ")]
    public int maxHP = 9;

    public float startFireDuration = 2f;
    public float phaseTwoFireDuration = 3f;
    public float phaseThreeFireDuration = 5f;
    public float waitingTime = 5f;

    /// <summary>
    /// These thresholds are floats compared with the int HP, so whole values match exactly; for
    /// example, 6f is reached after three hits from 9.
    /// </summary>
    public float phaseTwoHP = 6f;
    public float phaseThreeHP = 3f;

    public float fireRayStartSize = 1f;
    public float fireRaySecondSize = 1.5f;
    public float fireRayThirdSize = 2.5f;
    public float ringOfFireSize = 3f;
    public float ringOfFireSecondSize = 4f;
    public float ringOfFireThirdSize = 5f;

    public float explosionGap = 0.5f;
    /// <summary>
    /// explosionGap holds the current seconds between eruptions; these three fields supply its
    /// value for each phase.
    /// </summary>
    public float explosionGapStart= 0.5f;
    public float explosionGapSecond = 0.3f;
    public float explosionGapThird = 0.2f;
    /// <summary>
    /// Seconds between fireball casts; it is the same in every phase.
    /// </summary>
    public float fireballCD = 1f;

    public int fireballStartCount = 3;
    public int fireballSecondCount = 5;
    public int fireballThirdCount = 7;

    public int currentHP;
    public float fireDuration;
    public bool fighting = false;

    [Space]
    [Header("PowerUp Stats: ")]
    public bool isPhaseTwo;
    public bool isPhaseThree;

    [Space]
    [Header("Attack Parts: ")]

    [Header("Dragon Summon: ")]
    public List<GameObject> dragons;
    public List<SmallDragon> dragonScript;

    [Header("Ring Of Fire: ")]
    public GameObject ringOfFire;

    [Header("Eruption: ")]
    public GameObject eruptionPrefab;
    public int explosionCount;
    public int explosionCountStart;
    public int explosionCountSecondPhase;
    public int explosionCountThirdPhase;
    Vector3 explosionPos;

    [Header("Fireball: ")]
    public GameObject fireballPrefab;
    public int fireballCount;

    [Space]
    [Header("Parts: ")]
    public GameObject player;
    public GameObject dungeonBlock;
    public BossTextManager textManager;

    public AudioSource audio;
    public Animator audioAnim;

    void Start()
    {
        // SetupFight runs after dragonScript is filled, so the start fire ray size reaches every
        // dragon.
        foreach(GameObject dragon in dragons)
        {
            // dragonScript is matched to dragons by index, which SummonSmallDragons relies on.
            dragonScript.Add(dragon.GetComponent<SmallDragon>());
        }
        SetupFight();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetupFight()
    {
        StopAllCoroutines();
        dungeonBlock.SetActive(false);
        currentHP = maxHP;

        fireDuration = startFireDuration;

        isPhaseTwo = false;
        isPhaseThree = false;
        fighting = false;

        //scale ring of fire
        ChangeFireRaySize(fireRayStartSize);
        // ringOfFireSize is the start-phase ring scale.
        ChangeRingOfFireSize(ringOfFireSize);
        explosionCount = explosionCountStart;
        explosionGap = explosionGapStart;
        fireballCount = fireballStartCount;

    }

    void SummonSmallDragons()
    {
        for(int i = 0; i < dragons.Count; i++)
        {
            // Shows each dragon and casts its ray for the current fireDuration.
            dragons[i].SetActive(true);
            dragonScript[i].CastFireRay(fireDuration);
        }
    }

    public void TakeDamage()
    {
        currentHP--;
        // Every hit raises the ring again, including the killing hit; Death then lowers it.
        ActivateRingOfFire();

        // The phase flags stop a phase from starting twice.
        if (currentHP == phaseTwoHP && !isPhaseTwo)
        {
            StartPhaseTwo();
        }
        else if(currentHP == phaseThreeHP && !isPhaseThree)
        {
            StartPhaseThree();
        }
        else if(currentHP <= 0)
        {
            StopAllCoroutines();
            StartCoroutine(Death());
        }
    }

    public void StartFight()
    {
        dungeonBlock.SetActive(true);
        textManager.FireText();
        textManager.Activate();
        fighting = true;
        // FightStart waits waitingTime (5 seconds by default) before the ring rises and attacks
        // begin.
        StartCoroutine(FightStart());
    }

    IEnumerator FightStart()
    {
        yield return new WaitForSeconds(waitingTime);
        textManager.Deactivate();
        ActivateRingOfFire();
        StartCoroutine(AttackPattern());
    }

    void StartPhaseTwo()
    {
        // The eruption and fireball coroutines run on this component too, so these stop along with
        // the old loop.
        StopAllCoroutines();
        fireDuration = phaseTwoFireDuration;
        isPhaseTwo = true;

        ChangeFireRaySize(fireRaySecondSize);
        ChangeRingOfFireSize(ringOfFireSecondSize);
        explosionCount = explosionCountSecondPhase;
        explosionGap = explosionGapSecond;
        fireballCount = fireballSecondCount;

        // The new loop begins with its own waitingTime pause before it summons dragons.
        ActivateRingOfFire();
        StartCoroutine(AttackPattern());
    }

    void StartPhaseThree()
    {
        StopAllCoroutines();
        fireDuration = phaseThreeFireDuration;
        isPhaseThree = true;

        ChangeFireRaySize(fireRayThirdSize);
        ChangeRingOfFireSize(ringOfFireThirdSize);
        explosionCount = explosionCountThirdPhase;
        explosionGap = explosionGapThird;
        fireballCount = fireballThirdCount;

        ActivateRingOfFire();
        StartCoroutine(AttackPattern());
    }

    IEnumerator Death()
    {
        DeactivateRingOfFire();
        audio.Stop();
        audioAnim.SetBool("playing", false);
        // After 1.5 seconds the player is healed, the dungeon block opens and the boss is
        // deactivated, which makes FireBossStart destroy itself.
        yield return new WaitForSeconds(1.5f);
        TitanManager.instance.player.RestoreHealth();
        dungeonBlock.SetActive(false);
        fighting = false;
        gameObject.SetActive(false);
    }

    void ChangeFireRaySize(float size)
    {
        foreach (SmallDragon dragon in dragonScript)
        {
            dragon.SetFireRaySize(size);
        }
    }

    void ChangeRingOfFireSize(float size)
    {
        // Scales the ring evenly on all three axes.
        Vector3 scale = new Vector3(size, size, size);
        ringOfFire.transform.localScale = scale;
    }

    void DeactivateRingOfFire()
    {
        ringOfFire.SetActive(false);
    }

    void ActivateRingOfFire()
    {
        ringOfFire.SetActive(true);
    }

    IEnumerator ChannelEruption()
    {
        for(int i = 0; i < explosionCount; i++)
        {
            // Each eruption aims at where the player is at that moment, so a series of eruptions
            // follows a moving player one gap behind.
            Vector3 eruptionPos = new Vector3(player.transform.position.x, player.transform.position.y, 0);
            Instantiate(eruptionPrefab, eruptionPos, Quaternion.identity);

            yield return new WaitForSeconds(explosionGap);
        }
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Arrow" && fighting && currentHP > 0)
        {
            TakeDamage();
        }
    }

    IEnumerator ChannelFireball()
    {
        for(int i = 0; i < fireballCount; i++)
        {
            // Each fireball runs in its own coroutine, so with fireballCD 1 and the 0.5-second aim
            // delay, casts overlap rather than queue.
            StartCoroutine(CastFireball());
            yield return new WaitForSeconds(fireballCD);
        }
    }

    IEnumerator CastFireball()
    {
        // The aim is taken before the delay, so the sprite rotation points at where the player was
        // half a second earlier; Fireball then sets its own velocity when it spawns.
        Vector3 playerPos = new Vector3(player.transform.position.x, player.transform.position.y, 0);
        Vector3 direction = new Vector3(playerPos.x - transform.position.x, playerPos.y - transform.position.y, 0);
        yield return new WaitForSeconds(0.5f);
        GameObject newFireball = Instantiate(fireballPrefab, transform.position, Quaternion.identity);
        // Atan2 gives the aim angle in radians; converting it to degrees rotates the fireball
        // about z.
        newFireball.transform.Rotate(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
    }

    IEnumerator AttackPattern()
    {
        while (currentHP > 0)
        {
            // The eruption and fireball coroutines are not awaited, so the next pass's pause runs
            // alongside them.
            yield return new WaitForSeconds(waitingTime);
            SummonSmallDragons();
            yield return new WaitForSeconds(waitingTime);
            StartCoroutine(ChannelEruption());
            yield return new WaitForSeconds(waitingTime);
            // The ring that hits and phase changes raise is turned off once each pass.
            if (ringOfFire.activeInHierarchy)
            {
                ringOfFire.SetActive(false);
            }
            StartCoroutine(ChannelFireball());
        }
    }
}
