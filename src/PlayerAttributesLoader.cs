/*
 * Applies the chosen ship's stored stats at startup and then turns on one joystick scheme. Awake
 * picks the ship from the saved gun choice, or from the discounted weapon when retrying with the
 * promo tank. At that index it sets health, damage and fire rate from preferences, and adds to the
 * forward torque. Start runs after Awake, so ship is already set when it enables either the single
 * or the double joystick controller and its matching UI.
 */
using UnityEngine;

public class PlayerAttributesLoader : MonoBehaviour
{
    public GameObject[] Ships;
    static bool isSingleJoystick = true;

    public GameObject SingleJoystick, DoubleJoystick;

    GameObject ship;

    void Awake()
    {
		// Gun ids are 1-based, so subtracting 1 gives the index into Ships and into the stat
		// preferences; e.g. gun 3 selects Ships[2].
		int index = PreferenceManager.getSelectedGun() - 1;
		if(Constants.retryWithPromoTank && Constants.discountedWeaponInfo != null){
			index = (int) Constants.discountedWeaponInfo.id - 1;
		}   
        ship = Ships[index];

        ship.SetActive(true);
        print("Armor: " + PreferenceManager.getAirGunStability(index));
        ship.GetComponent<HealthController>().health = PreferenceManager.getAirGunStability(index);

        print("Fire Speed: " + PreferenceManager.getAirGunZoom(index));
        GameObject.Find("HUDCamera").GetComponent<tempEvent>().rateOfFire = PreferenceManager.getAirGunZoom(index);

        print("Damage: " + PreferenceManager.getAirGunDamage(index));
        ship.GetComponent<HealthController>().damage = PreferenceManager.getAirGunDamage(index);

        print("Movment: " + PreferenceManager.getAirGunCapacity(index));
        // The capacity value is added to the torque already on the ship rather than replacing it.
        ship.GetComponent<ShipController>().forwardTorque += PreferenceManager.getAirGunCapacity(index);
    }

    void Start()
    {
        if (isSingleJoystick)
        {
            ship.GetComponent<DoubleJoyStickController>().enabled = false;
            NGUITools.SetActive(DoubleJoystick, false);
            ship.GetComponent<SingleJoyStickController>().enabled = true;
            NGUITools.SetActive(SingleJoystick, true);
        }
        else
        {
            ship.GetComponent<SingleJoyStickController>().enabled = false;
            NGUITools.SetActive(SingleJoystick, false);
            ship.GetComponent<DoubleJoyStickController>().enabled = true;
            NGUITools.SetActive(DoubleJoystick, true);
        }
    }
}
