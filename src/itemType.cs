/// <summary>
/// The five guns, in inventory slot order.
/// </summary>
public enum itemType
{
    Pistol,
    Shotgun,
    Sniper,
    RocketLauncher,
    LazerBeam
}
