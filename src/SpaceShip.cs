/*
 * Keeps a static reference to the most recently awakened instance and switches between the bullet
 * and laser effect objects, starting with bullet.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SpaceShip : MonoBehaviour
{
    public static SpaceShip main;

    public GameObject Bullet;
    public GameObject Laser;

    Color defaultColor = new Color(199 / 255f, 48 / 255f, 205 / 255f);

    void Awake()
    {
        main = this;
    }

    void Start() {
        Bullet.SetActive(true);
        Laser.SetActive(false);
    }

    public void ChangeEffect(WeaponType weaponType)
    {
        // A weapon type other than Bullet or Laser hides both.
        Bullet.SetActive(weaponType == WeaponType.Bullet);
        Laser.SetActive(weaponType == WeaponType.Laser);
    }


    void Update()
    {

    }
}
