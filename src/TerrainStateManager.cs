/*
 * Owns one tile's terrain state machine. Awake finds the tile's hitbox and hurtbox and builds one
 * object per state, all sharing this manager. Start picks the starting state from the inspector
 * enum, computes the tile's grid coordinates and registers with TrackerTerrain. Hits arrive
 * through TakeDamage and go to the current state, which may swap currentState for another prebuilt
 * state, while FixedUpdateMe advances the current state by one physics step.
 */
using UnityEngine;

public class TerrainStateManager : MonoBehaviour
{
    public Vector2 gridCoords;
    public Hitbox terrainHitbox;
    public TerrainHurtbox terrainHurtbox;

    [Tooltip("Will cause the terrain effect to be permanent, regardless and time, may be externally turned off or changed by state change")]
    public bool permanentTime = false;
    [Tooltip("Will cause the terrain effect to be permanent, regardless of state change and time, may be externally turned off")]
    public bool permanent = false;

    public GameObject destroyEffect;

    [Header("On Hit Effects")]
    public GameObject onHitBurning;
    public GameObject onHItElectric;
    public GameObject onHitWater;
    public GameObject onHitIce;
    public GameObject onHitPoison;
    public GameObject onHitRooted;
    public GameObject onHitDark;


    public TerrainStates terrainState;

    /// <summary>
    /// The states swap currentState themselves on transition, and the Burning and Dark states also
    /// write terrainState when they reset.
    /// </summary>
    public ITerrainState currentState;
    [HideInInspector]
    public TerrainState_Normal state_normal;
    [HideInInspector]
    public TerrainState_Burning state_burning;
    [HideInInspector]
    public TerrainState_Electric state_electric;
    [HideInInspector]
    public TerrainState_Water state_water;
    [HideInInspector]
    public TerrainState_Ice state_ice;
    [HideInInspector]
    public TerrainState_Poison state_poison;
    [HideInInspector]
    public TerrainState_Root state_rooted;
    [HideInInspector]
    public TerrainState_Dark state_dark;

    private void Awake()
    {
        if(terrainHitbox == null)
        {
            terrainHitbox = GetComponentInChildren<Hitbox>();
        }
        if (terrainHurtbox == null)
        {
            terrainHurtbox = GetComponentInChildren<TerrainHurtbox>();
        }

        // States are built once and reused, so their counters persist between visits, and
        // ResetState must clear them on entry.
        state_normal = new TerrainState_Normal(this);
        state_burning = new TerrainState_Burning(this);
        state_electric =new TerrainState_Electric(this);
        state_water = new TerrainState_Water(this);
        state_ice = new TerrainState_Ice(this);
        state_poison = new TerrainState_Poison(this);
        state_rooted = new TerrainState_Root(this);
        state_dark = new TerrainState_Dark(this);
    }
    // Start is called before the first frame update
    void Start()
    {
        // Only these eight values are mapped. Any other enum value leaves currentState null, and
        // TakeDamage then ignores hits.
        switch (terrainState)
        {
            case TerrainStates.normal:
                currentState = state_normal;
                break;
            case TerrainStates.burning:
                currentState = state_burning;
                break;
            case TerrainStates.electric:
                currentState = state_electric;
                break;
            case TerrainStates.water:
                currentState = state_water;
                break;
            case TerrainStates.ice:
                currentState = state_ice;
                break;
            case TerrainStates.poison:
                currentState = state_poison;
                break;
            case TerrainStates.root:
                currentState = state_rooted;
                break;
            case TerrainStates.dark:
                currentState = state_dark;
                break;
        }

        // The states place and remove tile effects at gridCoords, so it is fixed here from the
        // tile's world position.
        gridCoords = GridSystem.instance.CheckGridCoords(this.transform.position);

        TrackerTerrain.instance.AddTerrain(this);
    }

    /// <summary>
    /// Not a Unity message: it runs only when another object calls it, and it needs Start to have
    /// set currentState.
    /// </summary>
    public void FixedUpdateMe()
    {
        // Set every tick because the states replace the hitbox's attackProperties with fresh
        // copies, which would otherwise drop the flag.
        terrainHitbox.attackProperties.ignoreCounter = true;
        currentState.UpdateState(Time.fixedDeltaTime);
    }

    public void TakeDamage(Hitbox hitbox,Global.Factions factionSource, Global.DamageType damageType, AttackProperties attackProperties)
    {
        if(currentState == null) { return; }

        // The state reacts first, and the destroy effect below does not depend on the state
        // change.
        currentState.TakeDamage(factionSource, damageType, attackProperties);

        if (attackProperties.destroyTerrain)
        {
            if (destroyEffect != null)
            {
                GameObject destroyFx = EffectsPool.instance.GetEffect(destroyEffect);
                destroyFx.transform.position = this.transform.position;
                // The effect faces away from the attacker: a hitbox at or left of the tile gives a
                // positive x scale, and one to the right gives a negative one.
                if (hitbox.transform.position.x <= this.transform.position.x)
                {
                    destroyFx.transform.localScale = Global.vectorXPositive;
                }
                else
                {
                    destroyFx.transform.localScale = Global.vectorXNegative;
                }
                destroyFx.SetActive(true);
            }
        }
    }
}
