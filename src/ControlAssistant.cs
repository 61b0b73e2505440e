using HyperbitArsenal;
using UnityEngine;

/// <summary>
/// Keeps the current weapon and fires it where the player taps during the round.
/// </summary>
public class ControlAssistant : MonoBehaviour
{
    public static ControlAssistant main;

    public HyperbitFireProjectile fireProjectile;
    public GameObject beam;
    /// <summary>
    /// The type of each weapon id.
    /// </summary>
    public WeaponType[] weaponTypes;

    WeaponType weaponType;

    void Awake()
    {
        main = this;
    }

    void Start()
    {
        ChangeProjectile(ProfileAssistant.main.local_profile.equip_w_id);
    }

    public void ChangeProjectile(int id)
    {
        fireProjectile.currentProjectile = id;
        weaponType = weaponTypes[id];
        SpaceShip.main.ChangeEffect(weaponType);
    }

    void Update()
    {
        if (!Input.GetMouseButtonDown(0) || UIAssistant.main.GetCurrentPage() != "GameUI" || SpawnBallAssist.main.GetTimeGauge() <= 0)
            return;

        var target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (weaponType == WeaponType.Bullet)
            fireProjectile.SpawnMissile(target);
        else if (!HyperbitBeamScript.busy)
            Instantiate(beam, new Vector3(target.x, 0, 0), Quaternion.identity);
    }
}
