using UnityEngine;
using System.Collections;

/// <summary>
/// Energy bar of the menu. The fill is scaled along x by the energy's share of the full bar, and
/// follows EnergyManager.onEnergyUpdate while the bar is enabled.
/// </summary>
public class EnergyBar : MonoBehaviour
{
	public Transform fill;
	
	void OnEnable ()
	{
		EnergyManager.onEnergyUpdate += updateBar;
		updateBar (EnergyManager.EnergyValue);
	}
	
	void OnDisable ()
	{
		EnergyManager.onEnergyUpdate -= updateBar;
	}
	
	public void updateBar (float energy)
	{
		fill.localScale = new Vector3 (energy / EnergyManager.MAX_ENERGY, 1, 1);
	}
}
