// Stand-in for the NGUI asset's slider widget: holds its fill value (0 to 1).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float value = 1;
}
