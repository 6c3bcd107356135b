using UnityEngine;
using Upgrades;

/// <summary>
/// Turns a chosen magic into an aimed cast: ActivateMagic arms it, Update moves the ground marker
/// under the pointer, and releasing the mouse casts it.
/// </summary>
public class MagicSkillController : MonoBehaviour {
    public delegate void UseMagicDelegate(UpgradeKey upgradeKey);
    public UseMagicDelegate OnUseMagic;

    public float cooldown;

    private UpgradeKey currentMagic;
    private UpgradeItem currentMagicItem;
    private MagicSkillParameters currentMagicParameters;

    public bool isMagicActivated = false;

    public AudioClip airMagicSound;
    public AudioClip fireMagicSound;
    public AudioClip universMagicSound;

    private Transform mark;

    #region singleton logic

    private static MagicSkillController instance = null;
    /// <summary>
    /// Creates a bare controller object on first access if none exists in the scene; such an
    /// instance has no sound clips or AudioSource assigned.
    /// </summary>
    public static MagicSkillController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject instanceObject = new GameObject("MagicSkillController");
                instance = instanceObject.AddComponent<MagicSkillController>();
            }
            return instance;
        }
    }
    /// <summary>
    /// Awake overwrites the static so the scene-placed controller wins over a lazily created one.
    /// </summary>
    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }
    #endregion

    /// <summary>
    /// Only remembers the choice and looks up its item and parameters; mana is spent later in
    /// UseMagic, not here.
    /// </summary>
    public void ActivateMagic(UpgradeKey magicType)
    {
        isMagicActivated = true;
        
        currentMagic = magicType;

        currentMagicItem = UpgradesStorage.Instance.GetItem(magicType);
        currentMagicParameters = UpgradesStorage.Instance.GetMagicParameters(magicType);
    }

    /// <summary>
    /// A zero position means no aim point: the effect is spawned where the pool places it. A real
    /// aim at exactly the origin is treated the same way.
    /// </summary>
    public void UseMagic(Vector3 pos = default(Vector3))
    {
        if (pos != Vector3.zero)
        {
            Transform magicObject = IWPoolManager.Instance.CreateObject(currentMagicParameters.magicObjectName);
            magicObject.position = pos;
            if (currentMagic == UpgradeKey.Wave || currentMagic == UpgradeKey.Billow)
            {
                // Wave and Billow are moved to z = -1 instead of the aimed z.
                magicObject.position = new Vector3(pos.x, pos.y, -1);
            }
            // Every aimed effect has its height fixed at -0.9 whatever the hit height was.
            magicObject.position = new Vector3(magicObject.position.x, -0.9f, magicObject.position.z);
            magicObject.localRotation = Quaternion.identity;
        }
        else
        {
            IWPoolManager.Instance.CreateObject(currentMagicParameters.magicObjectName);
        }

        switch (currentMagic)
        {
            case UpgradeKey.Fireball:
                audio.PlayOneShot(fireMagicSound);
                break;
            case UpgradeKey.Meteorite:
                audio.PlayOneShot(fireMagicSound);
                break;
            case UpgradeKey.Inferno:
                audio.PlayOneShot(fireMagicSound);
                break;
            case UpgradeKey.Wave:
                audio.PlayOneShot(airMagicSound);
                break;
            case UpgradeKey.Tsunami:
                audio.PlayOneShot(airMagicSound);
                break;
            case UpgradeKey.Billow:
                audio.PlayOneShot(airMagicSound);
                break;
            case UpgradeKey.ThunderStorm:
                audio.PlayOneShot(universMagicSound);
                break;
            case UpgradeKey.FireStorm:
                audio.PlayOneShot(universMagicSound);
                break;
            case UpgradeKey.AcidStorm:
                audio.PlayOneShot(universMagicSound);
                break;
        }

        // Mana cost is indexed by the item's current level; that level must lie inside manaCost.
        // No check for enough mana is made here, so MP can go negative if the caller did not guard
        // it.
        Hero.Instance.Stats.MP.Value -= currentMagicParameters.manaCost[currentMagicItem.CurrentLevel];
        
        // The callback runs after mana is spent, so listeners see the reduced value.
        if (OnUseMagic != null)
        {
            OnUseMagic(currentMagicItem.key);
        }

        Hero.Instance.Mana.SetValue(Hero.Instance.Stats.MP.Value, Hero.Instance.Stats.MP.maxValue);
        // Every open window gets UpdateWindow, which refreshes the low-mana state of all magic
        // buttons.
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);            
    }

    void Update()
    {
        if (isMagicActivated)
        {
            if (mark == null)
            {
                // The marker is created once per activation and scaled so its X and Z match the
                // spell radius.
                mark = IWPoolManager.Instance.CreateObject(currentMagicParameters.magicMarkName);
                mark.localScale = new Vector3(currentMagicParameters.radius, 1, currentMagicParameters.radius);
            }

            RaycastHit hit;
            // Only layer 16 is hit, up to 200 units away; if nothing is hit the marker stays where
            // it last was.
            int layerMask = 1 << 16;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 200, layerMask))
            {
                mark.position = hit.point + new Vector3(0, 0.1f, 0);
            }
        }

        // Any left-button release casts, including the release of the tap that armed the spell if
        // it comes in a later frame.
        if (Input.GetMouseButtonUp(0))
        {
            LaunchMagic();
        }
    }

    public void LaunchMagic()
    {
        if (isMagicActivated)
        {
            // The marker must still exist here; it is handed back to the pool and cleared so the
            // next activation makes a new one.
            UseMagic(mark.position);
            IWPoolManager.Instance.ReturnObject(mark);
            mark = null;

            isMagicActivated = false;
        }
    }
}
