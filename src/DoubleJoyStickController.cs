/*
 * Turns the two on-screen joysticks into ShipController commands every frame. The turret stick
 * turns the turret only when pressed past force 30 and pushed more than 30 sideways. The drive
 * stick idles the tank below force 20 and otherwise tests each axis on its own, so a diagonal push
 * can issue two move commands in one frame.
 */
using UnityEngine;

public class DoubleJoyStickController : MonoBehaviour 
{
    private const float touchForce = 20f;
    private const float touchX = 60f;
    private const float touchY = 50f;
    private const float touchForceTurret = 30f;
    private const float touchXTurret = 30f;
    public UMJDemo_Joystick TankControlJoyStick;
    public UMJDemo_Joystick TurretControlJoyStick;

	public ShipController Tank;
	
	void Update () 
	{
        if (TurretControlJoyStick.JSK_TouchForce > touchForceTurret)
        {
            if (TurretControlJoyStick.JSK_Direction.x > touchXTurret)
            {
                Tank.turnTurretRight();
            }
            else if (TurretControlJoyStick.JSK_Direction.x < -touchXTurret)
            {
                Tank.turnTurretLeft();
            }
        }

        // A light touch counts as a release, so the tank idles whenever the drive stick's force is
        // under 20, whatever its direction.
        if (TankControlJoyStick.JSK_TouchForce < touchForce)
		{
			Tank.setIdle();
		}
		else 
		{
			if (TankControlJoyStick.JSK_Direction.y > touchY)
			{
                Tank.moveForward();
			}
			if(TankControlJoyStick.JSK_Direction.y < -touchY)
			{
                Tank.moveBackward();
			}
			if(TankControlJoyStick.JSK_Direction.x > touchX)
			{
                Tank.moveRight();
			}
			if(TankControlJoyStick.JSK_Direction.x < -touchX)
			{
                Tank.moveLeft();
			}
		}
	}
}
