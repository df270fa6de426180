/*
 * Runs the stone boss. ActivateFight shows the intro text, and after 1.5 seconds of invincibility
 * a loop starts a charge at the player every bossCD seconds. Each charge locks onto a point above
 * the player and moves there while FixedUpdate raises its speed toward the phase maximum. Hits
 * lower HP and give a short invincible window. At bossPhase2TriggerHP, Update switches every
 * charge value to phase two and restarts the intro delay; at zero the boss plays its death scene
 * and disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoneBossFight : MonoBehaviour
{
    [Header ("Boss Stats: ")]
    Vector3 startPos;
    public bool fighting;
    public int bossMaxHP;
    public int bossCurrentHP;
    public float bossMaxSpeed;
    public float bossAcceleration;
    /// <summary>
    /// Starts each charge at bossBaseSpeed and grows by bossAcceleration per second while charging,
    /// up to bossMaxSpeed.
    /// </summary>
    public float bossCurrentSpeed;
    public float bossBaseSpeed;
    public float bossCD;
    /// <summary>
    /// The time waited before a charge picks its target.
    /// </summary>
    public float bossChargeTime;
    /// <summary>
    /// Not a speed: this is the number of seconds waited between the movement steps of a charge.
    /// </summary>
    public float bossChargeSpeed;
    Color currentColor;
    public bool charging;
    [Space]
    [Header ("Boss Phase 1: ")]
    public float bossPhase1MaxSpeed;
    public float bossPhase1Acceleration;
    public float bossPhase1CD;
    public float bossPhase1ChargeTime;
    [Space]
    [Header ("Boss Phase 2: ")]
    public int bossPhase2TriggerHP;
    public bool isPhase2;
    public float bossPhase2MaxSpeed;
    public float bossPhase2Acceleration;
    public float bossPhase2CD;
    public float bossPhase2ChargeTime;
    public Color slightRed;
    [Space]
    [Header ("Misc: ")]
    public bool isInvincible;
    public float invincibleTimer = 1;
    public float invincibleCurrent;
    public Color invincible;
    Color white = new Color(255,255,255,255);
    public Vector3 targetPosition;
    public GameObject player;
    public GameObject entranceBlock;
    public BossTextManager textManager;
    public AudioSource audio;
    public Animator audioAnim;
    [Space]
    [Header ("Boss Components: ")]
    public SpriteRenderer renderer;
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        startPos = transform.position;
        fighting = false;
        textManager = TitanManager.instance.textManager;
        SetUpFight();
    }

    void Update()
    {
        // isPhase2 stops phase two from restarting every frame while HP stays at the trigger
        // value.
        if (CheckPhase2() && !isPhase2)
        {
            StartPhase2();
        }
        // Hit invincibility lasts until the timer counts down to zero, then the sprite returns to
        // its phase colour. The intro's invincibility is left to FightStart.
        if(invincibleCurrent > 0)
        {
            invincibleCurrent -= Time.deltaTime;
            if(invincibleCurrent <= 0)
            {
                isInvincible = false;
                renderer.color = currentColor;
            }
        }
        
    }

    void FixedUpdate()
    {
        if(charging && bossCurrentSpeed < bossMaxSpeed)
        {
            bossCurrentSpeed += bossAcceleration * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// RespawnManager also calls this after a player death. Stopping coroutines first cancels any
    /// charge in progress before the position is reset.
    /// </summary>
    public void SetUpFight ()
    {
        StopAllCoroutines();
        bossCurrentHP = bossMaxHP;
        entranceBlock.SetActive(false);
        fighting = false;
        charging = false;
        isInvincible = true;
        isPhase2 = false;
        renderer.color = white;
        currentColor = white;
        bossCurrentSpeed = bossBaseSpeed;
        bossMaxSpeed = bossPhase1MaxSpeed;
        bossAcceleration = bossPhase1Acceleration;
        bossCD = bossPhase1CD;
        bossChargeTime = bossPhase1ChargeTime;
        transform.position = startPos;
    }

    public void ActivateFight()
    {
        entranceBlock.SetActive(true);
        fighting = true;
        textManager.StoneText();
        textManager.Activate();
        StartCoroutine(FightStart());
    }

    bool CheckPhase2 ()
    {
        if(bossCurrentHP == bossPhase2TriggerHP)
        {
            return true;
        }
        return false;
    }

    void StartPhase2 ()
    {
        StopAllCoroutines();
        isInvincible = true;
        // Zeroing the timer stops a hit's countdown from clearing isInvincible and recolouring the
        // sprite during the new intro delay.
        invincibleCurrent = 0;
        charging = false;
        bossCurrentSpeed = bossBaseSpeed;
        bossMaxSpeed = bossPhase2MaxSpeed;
        bossAcceleration = bossPhase2Acceleration;
        bossCD = bossPhase2CD;
        bossChargeTime = bossPhase2ChargeTime;
        renderer.color = slightRed;
        currentColor = slightRed;
        isPhase2 = true;
        StartCoroutine(FightStart());
    }

    /// <summary>
    /// With bossMaxHP 5 and a trigger of 3, the second hit takes HP to 3 and phase two starts on
    /// the next Update; the fifth hit reaches 0 and starts the death scene.
    /// </summary>
    public void TakeHit()
    {
        bossCurrentHP--;
        if(bossCurrentHP <= 0)
        {
            isInvincible = true;
            BossDeath();
        }
        else
        {
            isInvincible = true;
            renderer.color = invincible;
            invincibleCurrent = invincibleTimer;
        }
    }

    void BossDeath ()
    {
        StopAllCoroutines();
        StartCoroutine(DeathScene());
    }

    Vector3 LastPlayerPos()
    {
        return new Vector3(player.transform.position.x, player.transform.position.y + 1, 0);
    }

    IEnumerator ChargeAtPlayer()
    {
        yield return new WaitForSeconds(bossChargeTime);
        // The target is fixed here, one unit above the player, so the boss charges to where the
        // player was rather than following them.
        targetPosition = LastPlayerPos();
        charging = true;
        while(transform.position != targetPosition)
        {
            float singleStep = bossCurrentSpeed * Time.fixedDeltaTime;
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, singleStep);
            // The step size uses fixedDeltaTime while the pause between steps is bossChargeSpeed.
            // With speed 4 and fixedDeltaTime 0.02, each step covers 0.08 units.
            yield return new WaitForSeconds(bossChargeSpeed);
        }
        charging = false;
        bossCurrentSpeed = bossBaseSpeed;
    }

    IEnumerator FightStart ()
    {
        yield return new WaitForSeconds(1.5f);
        textManager.Deactivate();
        isInvincible = false;
        Debug.Log("Go!");
        StartCoroutine(BossFight());
    }

    IEnumerator BossFight()
    {
        yield return new WaitForSeconds(0.5f);

        // This loop only ends through StopAllCoroutines from phase two, death or a reset. Charges
        // overlap if bossCD is shorter than a charge.
        while(bossCurrentHP >= 0)
        {
            StartCoroutine(ChargeAtPlayer());
            yield return new WaitForSeconds(bossCD);
        }
    }

    IEnumerator DeathScene ()
    {
        audio.Stop();
        audioAnim.SetBool("playing", false);
        yield return new WaitForSeconds(0.5f);
        // Disabling the object at the end is how StoneFightStart and RuneManager detect that the
        // boss has been defeated.
        fighting = false;
        yield return new WaitForSeconds(1.5f);
        TitanManager.instance.player.RestoreHealth();
        entranceBlock.SetActive(false);
        gameObject.SetActive(false);
    }
}
