/*
 * Singleton reached through instance; a second copy destroys its own object. It collects the
 * manager components on its GameObject and the scene's Titan_Player, which other scripts read in
 * Start, after Awake has run.
 */
using UnityEngine;

public class TitanManager : MonoBehaviour
{
    public static TitanManager instance;
    public HealthManager healthManager;
    public RuneManager runeManager;
    public RespawnManager respawnManager;
    public FadeManager fadeManager;
    public BossTextManager textManager;
    public Titan_Player player;

    private void Awake() 
    {
        if(instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
        healthManager = GetComponent<HealthManager>();
        runeManager = GetComponent<RuneManager>();
        respawnManager = GetComponent<RespawnManager>();
        fadeManager = GetComponent<FadeManager>();
        textManager = GetComponent<BossTextManager>();
        player = FindObjectOfType<Titan_Player>();
    }
}
