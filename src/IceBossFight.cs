/*
 * Runs the ice boss. StartFight shows the intro text, and after waitingTime an attack pattern of
 * thorn volleys and big icicles loops until health is gone. Each arrow hit costs one health and
 * starts a scream that slows the player and resets the wall and thorns. Reaching a phase threshold
 * stops every coroutine, raises the wall's hit points, shortens the wait and switches to a longer
 * pattern. SetupFight restores the starting state and is also called on respawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceBossFight : MonoBehaviour
{
    [Header ("Stats: ")]
    public int maxHealth = 8;
    public int currentHealth;
    public float startWaitingTime = 5f;
    /// <summary>
    /// This is the delay between attack steps. It starts at startWaitingTime and loses one second
    /// in each later phase, so with the default of 5 it goes 5, then 4, then 3.
    /// </summary>
    public float waitingTime;
    public Color white;
    public Color red;
    public bool isFighting;
    public bool inPhaseTwo;
    public bool inPhaseThree;
    [Space]
    [Header ("Phase specifics: ")]
    public int phaseTwoHealth = 6;
    public int phaseThreeHealth = 3;
    [Space]
    [Header ("Attacks Parts: ")]
    [Header ("IcicleWall: ")]
    public IcicleWallManager icicleWall;
    public int wallStartHealth = 1;
    public int wallSecondHealth = 2;
    public int wallThirdHealth = 3;
    [Header ("BigIcicle: ")]
    public GameObject bigIciclePrefab;
    public float currentBurrowedTime;
    public float startBurrowedTime;
    public float phaseTwoBurrowedTime;
    public float phaseThreeBurrowedTime;
    [Header ("IceThorn: ")]
    public GameObject iceThornPrefab;
    public int currentThornCount;
    public int startThornCount;
    public int phaseTwoThornCount;
    public int phaseThreeThornCount;
    public float radius = 4.5f;
    public Vector3 centerOfRadius;
    /// <summary>
    /// Every spawned thorn is added here so that a scream, a reset or death can destroy them.
    /// </summary>
    public List<GameObject> thorns;
    public float thornCD;
    [Header ("Slow Circle: ")]
    public GameObject slowCirclePrefab;
    public float startSlow;
    public float phaseTwoSlow;
    public float phaseThreeSlow;
    [Space]
    [Header ("GameObject Parts: ")]
    public Animator anim;
    public Titan_PlayerController playerController;
    public Titan_Player playerScript;
    public GameObject player;
    public SpriteRenderer renderer;
    public GameObject dungeonBlock;
    public BossTextManager textManager;
    public AudioSource audio;
    public Animator audioAnim;

    void Start()
    {
        anim = GetComponent<Animator>();
        renderer = GetComponent<SpriteRenderer>();
        // Thorns spawn within radius of a point slightly offset from the boss's own position.
        centerOfRadius = new Vector3(transform.position.x + 0.16f, transform.position.y - 0.15f, 0);
        textManager = TitanManager.instance.textManager;
        SetupFight();
    }
    
    public void SetupFight ()
    {
        // Cancels attack loops and pending screams left from an earlier attempt before the state
        // is reset.
        StopAllCoroutines();
        dungeonBlock.SetActive(false);
        renderer.color = white;
        currentHealth = maxHealth;
        inPhaseTwo = false;
        inPhaseThree = false;
        isFighting = false;
        playerScript.SetSlowedSpeed(startSlow);
        waitingTime = startWaitingTime;
        // The new wall hit points only reach the icicles through RebuildWall, which copies the
        // maximum into each icicle's current value.
        icicleWall.UpdateHealth(wallStartHealth);
        icicleWall.RebuildWall();
        currentBurrowedTime = startBurrowedTime;
        currentThornCount = startThornCount;
        dungeonBlock.SetActive(false);
        DestroyAllThorns();
    }

    /// <summary>
    /// Health drops before the checks. With the defaults, the hit that takes 7 to 6 starts phase
    /// two and the hit that takes 4 to 3 starts phase three. Because of the else chain, such a hit
    /// is never also treated as death.
    /// </summary>
    public void TakeDamage ()
    {
        currentHealth--;
        // A phase start calls StopAllCoroutines, which cancels this scream, and then starts its
        // own.
        StartCoroutine(ScreamAttack());
        
        if (currentHealth == phaseTwoHealth && !inPhaseTwo)
        {
            StartPhaseTwo();
        }
        else if(currentHealth == phaseThreeHealth && !inPhaseThree)
        {
            StartPhaseThree();
        }
        else if(currentHealth <= 0)
        {
            // Stops the attack loops and any pending scream before the death sequence plays.
            StopAllCoroutines();
            StartCoroutine(Death());
        }
    }

    IEnumerator ScreamAttack ()
    {
        anim.Play("Yeti_Attack_TwoHanded");
        playerController.PickUpArrow();
        // The slow circle spawns on the player; the wall and thorns are reset half a second later.
        Instantiate(slowCirclePrefab, player.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        icicleWall.RebuildWall();
        DestroyAllThorns();
    }

    void BigIcicleAttack ()
    {
        anim.Play("Yeti_Attack_OneHanded");
        Instantiate(bigIciclePrefab, transform.position, Quaternion.identity);
    }

    IEnumerator IceThornChannel ()
    {
        // Spawns currentThornCount thorns, thornCD seconds apart, each at a random point inside
        // the circle.
        for (int i = 0; i < currentThornCount; i++)
        {
            Vector3 randomPosition = centerOfRadius + (Vector3)(radius * Random.insideUnitCircle);
            GameObject thorn = Instantiate(iceThornPrefab, randomPosition, Quaternion.identity);
            thorns.Add(thorn);
            yield return new WaitForSeconds(thornCD);
        }
    }

    public void StartFight()
    {
        isFighting = true;
        dungeonBlock.SetActive(true);
        textManager.Activate();
        textManager.IceText();
        StartCoroutine(FightStart());
    }
    
    IEnumerator FightStart ()
    {
        yield return new WaitForSeconds(waitingTime);
        textManager.Deactivate();
        StartCoroutine(AttackPattern1());
    }

    IEnumerator AttackPattern1 ()
    {
        // Health is checked only once per cycle. The thorn volley runs alongside the waits, so one
        // cycle lasts two waitingTime periods.
        while(currentHealth > 0)
        {
            StartCoroutine(IceThornChannel());
            yield return new WaitForSeconds(waitingTime);
            BigIcicleAttack();
            yield return new WaitForSeconds(waitingTime);
        }

    }

    IEnumerator AttackPattern2 ()
    {
        while(currentHealth > 0)
        {
            StartCoroutine(IceThornChannel());
            yield return new WaitForSeconds(waitingTime);
            StartCoroutine(IceThornChannel());
            yield return new WaitForSeconds(waitingTime);
            BigIcicleAttack();
            yield return new WaitForSeconds(waitingTime);
        }

    }

    /// <summary>
    /// One cycle is five waitingTime waits with three thorn volleys and two big icicles; at the
    /// default phase-three wait of 3 that is 15 seconds.
    /// </summary>
    IEnumerator AttackPattern3 ()
    {
        while(currentHealth > 0)
        {
            StartCoroutine(IceThornChannel());
            yield return new WaitForSeconds(waitingTime);
            StartCoroutine(IceThornChannel());
            yield return new WaitForSeconds(waitingTime);
            BigIcicleAttack();
            yield return new WaitForSeconds(waitingTime);
            StartCoroutine(IceThornChannel());
            yield return new WaitForSeconds(waitingTime);
            BigIcicleAttack();
            yield return new WaitForSeconds(waitingTime);
        }

    }
    
    void DestroyAllThorns ()
    {
        foreach (GameObject thorn in thorns)
        {
            Destroy(thorn);
        }
    }
    /// <summary>
    /// The higher wall health only takes effect when the scream's RebuildWall runs half a second
    /// later.
    /// </summary>
    void StartPhaseTwo ()
    {
        StopAllCoroutines();
        icicleWall.UpdateHealth(wallSecondHealth);
        currentBurrowedTime = phaseTwoBurrowedTime;
        currentThornCount = phaseTwoThornCount;
        // This decrements the current wait, not startWaitingTime, so the phase-three decrement
        // builds on this one.
        waitingTime--;
        playerScript.SetSlowedSpeed(phaseTwoSlow);
        StartCoroutine(ScreamAttack());
        inPhaseTwo = true;
        StartCoroutine(AttackPattern2());
    }

    void StartPhaseThree()
    {
        StopAllCoroutines();
        icicleWall.UpdateHealth(wallThirdHealth);
        currentBurrowedTime = phaseThreeBurrowedTime;
        currentThornCount = phaseThreeThornCount;
        renderer.color = red;
        waitingTime--;
        playerScript.SetSlowedSpeed(phaseThreeSlow);
        StartCoroutine(ScreamAttack());
        inPhaseThree = true;
        StartCoroutine(AttackPattern3());
    }

    IEnumerator Death ()
    {
        anim.Play("Yeti_Die");
        audio.Stop();
        audioAnim.SetBool("playing", false);
        // After the death animation, the arena is cleared and the boss object is disabled, which
        // is how IceBossStart and RuneManager detect that the fight is over.
        yield return new WaitForSeconds(2);
        DestroyAllThorns();
        icicleWall.gameObject.SetActive(false);
        TitanManager.instance.player.RestoreHealth();
        dungeonBlock.SetActive(false);
        gameObject.SetActive(false);
    }

    protected void OnTriggerEnter2D(Collider2D collision) {
        // The health check stops arrows that land during the death delay from starting Death a
        // second time.
        if(collision.tag == "Arrow" && currentHealth > 0)
        {
            TakeDamage();
        }
    }
}
