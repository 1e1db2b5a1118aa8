/// <summary>
/// Four numbered magic attacks; MagicWeapon implements each one by firing its own projectile.
/// </summary>
public interface IMagicAttack
{
    void MagicAttack1();
    void MagicAttack2();
    void MagicAttack3();
    void MagicAttack4();
}
