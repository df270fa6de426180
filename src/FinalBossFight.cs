/*
 * Runs a three-phase boss fight in which a ring of shield turnips gates damage: arrows hurt the
 * boss only once every turnip is shot away, and a normal hit brings the shield back. StartFight
 * shows the intro text, raises the shield and starts the first attack loop. TakeDamage lowers HP
 * by one and, at the two HP thresholds, stops the running loop, loads that phase's wait, count and
 * shield values and starts the next pattern. Good big turnips call LoseTurnip when an arrow hits
 * them, which is how the spawned turnips tie back to the shield counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

public class FinalBossFight : MonoBehaviour
{
    [Header("Boss stats: ")]
    public int maxHP;
    public int currentHP;
    /// <summary>
    /// Pause in seconds after every step of every pattern; each phase start copies its own value in
    /// here.
    /// </summary>
    public float waitingTime;
    public float startWaitingTime;
    public float secondWaitingTime;
    public float thirdWaitingTime;
    /// <summary>
    /// Set by StartFight and cleared only by SetupFight; FinalFightStart checks it so that entering
    /// its trigger again does not start a second fight.
    /// </summary>
    public bool isFighting = false;

    [Space]
    [Header("Phase stats: ")]
    public int phaseTwoHP;
    /// <summary>
    /// HP drops by exactly one per hit, so an exact match works for any threshold below maxHP. For
    /// example, maxHP 10, phaseTwoHP 6 and phaseThreeHP 3 start phase two on the fourth hit and
    /// phase three on the seventh.
    /// </summary>
    public int phaseThreeHP;
    public bool inPhaseTwo = false;
    public bool inPhaseThree = false;

    [Space]
    [Header("Attack parts: ")]

    [Header("TurnipShield: ")]
    public int currentShieldCounter;
    /// <summary>
    /// Turnips still standing; the boss takes damage only while this is 0. currentMaxShieldCounter
    /// is the value a restore refills it to.
    /// </summary>
    public int currentMaxShieldCounter;
    public int startShieldCounter;
    public int phaseShieldCounter;
    /// <summary>
    /// The shield whose turnips are shown and removed; phase two swaps in phaseShield, and phase
    /// three keeps it.
    /// </summary>
    public TurnipShield currentShield;
    public TurnipShield startShield;
    public TurnipShield phaseShield;

    [Header("BigTurnip: ")]
    public GameObject bigTurnipPrefabGood;
    public GameObject bigTurnipPrefabBad;
    /// <summary>
    /// SpawnBigTurnip compares its roll against this threshold, so the chance of a good turnip is 1
    /// minus this value.
    /// </summary>
    public float goodProb = 0.5f;

    [Header("Giant Turnip: ")]
    public GiantTurnip giantTurnip;
    /// <summary>
    /// Wait before the giant turnip moves, passed to GiantTurnipAttack; only phase three changes
    /// it.
    /// </summary>
    public float currentChannelTime;
    public float startChannelTime;
    public float phaseThreeChannelTime;

    [Header("Exploding Field: ")]
    public GameObject explodingFieldPrefab;
    public float currentGrowTime;
    public float startGrowTime;
    public float secondGrowTime;
    public float thirdGrowTime;
    /// <summary>
    /// Number of exploding fields that each CastExplodingField spawns at once.
    /// </summary>
    public int currentExpFCount;
    public int startExpFCount;
    public int secondExpFCOunt;
    public int thirdExpFCount;
    
    [Space]
    [Header("Components: ")]
    public Titan_PlayerController playerController;
    public GameObject player;
    public GameObject dungeonBlock;
    public BossTextManager textManager;
    public AudioSource audio;
    public AudioClip winSong;

    void Start()
    {
        playerController = FindObjectOfType<Titan_PlayerController>();
        // Reads the TitanManager singleton, so that singleton must already be set when this Start
        // runs, or the read throws.
        textManager = TitanManager.instance.textManager;
        SetupFight();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Resets every phase value to its start setting so the fight can be restarted. The shield
    /// counter is full, so arrows do nothing until the shield falls, but its turnips only show
    /// when StartFight raises the shield.
    /// </summary>
    public void SetupFight()
    {
        // Coroutines that FinalFightStart starts through boss.StartCoroutine also run on this
        // component, so this cancels a pending intro or an attack loop left over from an earlier
        // attempt.
        StopAllCoroutines();
        dungeonBlock.SetActive(false);
        currentHP = maxHP;
        inPhaseTwo = false;
        inPhaseThree = false;
        isFighting = false;
        waitingTime = startWaitingTime;
        dungeonBlock.SetActive(false);

        // Goes back to the start shield, because phase two may have swapped in phaseShield.
        currentShield = startShield;
        currentMaxShieldCounter = startShieldCounter;
        currentShieldCounter = currentMaxShieldCounter;
        // Resets the turnip odds so that drift from an earlier attempt does not carry over.
        goodProb = 0.5f;

        currentChannelTime = startChannelTime;

        currentGrowTime = startGrowTime;
        currentExpFCount = startExpFCount;
    }

    public IEnumerator StartFight()
    {
        // The intro text stays up for 3 seconds. The counter is already full from SetupFight, so
        // arrows do nothing during the intro.
        textManager.FinalText();
        textManager.Activate();
        isFighting = true;
        dungeonBlock.SetActive(true);
        yield return new WaitForSeconds(3f);
        textManager.Deactivate();
        // The turnips only appear now, after the intro text has closed.
        RestoreTurnipShield();
        StartCoroutine(AttackPattern1());
    }

    public void LoseTurnip()
    {
        // Keeps the counter from going below zero if a good turnip is hit after the shield has
        // already fallen.
        if (currentShieldCounter > 0)
        {
            currentShieldCounter--;
            currentShield.LoseTurnip();
        }
    }

    public void RestoreTurnipShield()
    {
        // Refills the counter and the visible turnips together, so the count matches what the
        // player sees.
        currentShieldCounter = currentMaxShieldCounter;
        currentShield.ActivateTurnips();
    }

    public void SpawnGoodTurnip()
    {
        // Spawns at the boss's x and y with z forced to 0.
        Vector3 bigTurnipPos = new Vector3(transform.position.x, transform.position.y, 0);
        Instantiate(bigTurnipPrefabGood, bigTurnipPos, Quaternion.identity);
    }

    public void SpawnBadTurnip()
    {
        Vector3 bigTurnipPos = new Vector3(transform.position.x, transform.position.y, 0);
        Instantiate(bigTurnipPrefabBad, bigTurnipPos, Quaternion.identity);
    }

    public void SpawnBigTurnip()
    {
        // A roll at or above goodProb gives a good turnip and raises the threshold, so good ones
        // become rarer; a bad one lowers it. For example, from 0.5 a good turnip makes it 0.55,
        // which leaves a 45% chance of another good one.
        if(UnityEngine.Random.Range(0f, 1f) >= goodProb)
        {
            SpawnGoodTurnip();
            goodProb += 0.05f;
        }
        else
        {
            SpawnBadTurnip();
            goodProb -= 0.05f;
        }
    }

    public void SpawnExplodingField()
    {
        // Each offset is up to 4.9 units, so fields land in a square 9.8 units wide centred on the
        // boss.
        float explodingFieldOffsetX = UnityEngine.Random.Range(-4.9f, 4.9f);
        float explodingFieldOffsetY = UnityEngine.Random.Range(-4.9f, 4.9f);
        Vector3 explodingFieldPos = new Vector3(transform.position.x + explodingFieldOffsetX, transform.position.y + explodingFieldOffsetY, 0);
        Instantiate(explodingFieldPrefab, explodingFieldPos, Quaternion.identity);
    }

    public void CastExplodingField()
    {
        // A count of zero or less spawns nothing.
        for(int i = 0; i < currentExpFCount; i++)
        {
            SpawnExplodingField();
        }
    }

    void TakeDamage()
    {
        currentHP--;
        // The phase two test comes first, so if both thresholds were equal, phase three would
        // never start through this branch.
        if (currentHP == phaseTwoHP)
        {
            inPhaseTwo = true;
            StartPhaseTwo();
        }
        else if(currentHP == phaseThreeHP)
        {
            // Like phase two, this restarts the shield and the loop itself, so the plain restore
            // below is skipped.
            StartPhaseThree();
        }
        else if(currentHP == 0)
        {
            // Stops the attack loop first; Death is started afterwards so this call does not
            // cancel it.
            StopAllCoroutines();
            StartCoroutine(Death());
        }
        else
        {
            // A normal hit refills the shield while the current pattern keeps running.
            RestoreTurnipShield();
        }
    }

    IEnumerator Death()
    {
        // isFighting stays true after death, so FinalFightStart will not start the fight again.
        audio.Stop();
        yield return new WaitForSeconds(1f);
        audio.clip = winSong;
        audio.Play();
        TitanManager.instance.player.RestoreHealth();
        textManager.Activate();
        textManager.WinText();
    }

    void StartPhaseTwo()
    {
        StopAllCoroutines();
        inPhaseTwo = true;
        // Phase two switches to the phase shield and its turnip count; phase three keeps both of
        // these.
        currentMaxShieldCounter = phaseShieldCounter;
        currentShield = phaseShield;
        RestoreTurnipShield();
        waitingTime = secondWaitingTime;
        currentGrowTime = secondGrowTime;
        goodProb = 0.5f;
        currentExpFCount = secondExpFCOunt;
        // Replaces the loop that was stopped above.
        StartCoroutine(AttackPattern2());
    }

    void StartPhaseThree()
    {
        StopAllCoroutines();
        inPhaseThree = true;
        RestoreTurnipShield();
        waitingTime = thirdWaitingTime;
        // Only phase three changes the channel time.
        currentChannelTime = phaseThreeChannelTime;
        currentGrowTime = thirdGrowTime;
        goodProb = 0.5f;
        currentExpFCount = thirdExpFCount;
        StartCoroutine(AttackPattern3());
    }

    /// <summary>
    /// One pass spawns fields, a big turnip, then fields, with waitingTime after each step, and
    /// repeats while HP is above zero.
    /// </summary>
    IEnumerator AttackPattern1()
    {
        while (currentHP > 0)
        {
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
        }
    }

    IEnumerator AttackPattern2()
    {
        while (currentHP > 0)
        {
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            // Yielding on the started coroutine holds the pattern until the whole giant turnip
            // attack, channel and move, has finished.
            yield return StartCoroutine(giantTurnip.GiantTurnipAttack(currentChannelTime));
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
        }
    }

    /// <summary>
    /// One pass alternates fields and big turnips six times each, then runs the giant turnip attack
    /// and one more field cast.
    /// </summary>
    IEnumerator AttackPattern3()
    {
        while (currentHP > 0)
        {
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
            SpawnBigTurnip();
            yield return new WaitForSeconds(waitingTime);
            yield return StartCoroutine(giantTurnip.GiantTurnipAttack(currentChannelTime));
            yield return new WaitForSeconds(waitingTime);
            CastExplodingField();
            yield return new WaitForSeconds(waitingTime);
        }
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        // Arrows only count once every shield turnip is gone and while the boss lives; the arrow is
        // then given back to the player.
        if (collision.tag == "Arrow" && currentShieldCounter <= 0 && currentHP > 0)
        {
            TakeDamage();
            // Each counted hit gives the arrow back to the player.
            playerController.PickUpArrow();
        }
    }
}
