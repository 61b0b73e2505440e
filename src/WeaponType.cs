public enum WeaponType
{
    Bullet,
    Laser,
}
