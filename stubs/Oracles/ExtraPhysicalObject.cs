// Stands in for the game's PhysicalObject.HitByWeapon (the base that Oracle overrides).
public partial class PhysicalObject
{
    public virtual void HitByWeapon(Weapon weapon) { }
}
