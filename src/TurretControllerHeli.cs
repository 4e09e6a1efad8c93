/// <summary>
/// The helicopter levels' name for a turret, which LandTurretController derives from. It is a
/// TurretController (its launchers, turretDamage and fire), so a land turret can sit in a
/// ShipController's shipTurrets, as HealthControllerHeli expects.
/// </summary>
public class TurretControllerHeli : TurretController {
}
