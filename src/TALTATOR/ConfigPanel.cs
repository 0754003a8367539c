/*
 * An offline-only tuning panel whose three sliders edit camera values stored in Defined: distance
 * is slider × 50, angle is slider × 90 and FOV is 0.03 + slider × 100. Outside offline mode the
 * panel hides itself on Start. The slider callbacks write the scaled value into Defined and show
 * it in parentheses. UpdateCameraY works the other way, moving the slider to match a distance that
 * was changed elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR {
public class ConfigPanel : MonoBehaviour {
	private static ConfigPanel s_instance;

	public GameObject camareY;
	public GameObject camareZ;
	public GameObject camareFOV;

	public Text yText;
	public Text zText;
	public Text fovText;

	private Slider sliderCameraY;
	private Slider sliderCameraZ;
	private Slider sliderCameraFOV;

	void Awake()
	{
		// The first ConfigPanel to wake becomes Instance; any later one stays in the scene but is
		// never registered.
		if(s_instance == null)
		{
			s_instance = this;
		}
	}

	public static ConfigPanel Instance
	{
		get
		{
			return s_instance;
		}
	}

	void Start () {
		if(!Util.s_offlineMode)
		{
			this.gameObject.SetActive(false);
			return;
		}
		sliderCameraY = this.camareY.GetComponent<Slider>();
		// The slider holds the distance divided by 50; for example, a CAMERA_OFFSET_DIS of 20 puts
		// it at 0.4.
		this.sliderCameraY.value = (float)(Defined.CAMERA_OFFSET_DIS / 50f);

		this.sliderCameraZ = this.camareZ.GetComponent<Slider>();
		this.sliderCameraZ.value = 0.48f;

		this.sliderCameraFOV = this.camareFOV.GetComponent<Slider>();
		this.sliderCameraFOV.value = 0.25f;

		// The initial labels read 43.2 for the angle (0.48 × 90) and 25.03 for the FOV (0.03 +
		// 0.25 × 100).
		this.yText.text = "(" + this.sliderCameraY.value * 50 + ")";
		this.zText.text = "(" + this.sliderCameraZ.value * 90 + ")";
		this.fovText.text = "(" + (0.03f + this.sliderCameraFOV.value * 100) + ")";
		if(!Util.s_offlineMode)
		{
			this.gameObject.SetActive(false);
		}

	}

	public void DoChangeValueCameraY()
	{
		Defined.CAMERA_OFFSET_DIS = this.sliderCameraY.value * 50;
		this.yText.text = "(" + Defined.CAMERA_OFFSET_DIS + ")";
	}
	
	public void UpdateCameraY()
	{
		yText.text = "(" + Defined.CAMERA_OFFSET_DIS + ")";
		// The label is written first, straight from Defined, so it shows the stored distance
		// rather than a value recomputed from the slider.
		this.sliderCameraY.value = (float)(Defined.CAMERA_OFFSET_DIS / 50f);
	}

	public void DoChangeValueCameraZ()
	{
		Defined.CAMERA_OFFSET_ANGLE = this.sliderCameraZ.value * 90;
		this.zText.text = "(" + Defined.CAMERA_OFFSET_ANGLE + ")";
	}

	public void DoChangeValueCameraFOV()
	{
		Defined.CAMERA_FOV = 0.03f + this.sliderCameraFOV.value * 100;
		this.fovText.text = "(" + (0.03f + this.sliderCameraFOV.value * 100) + ")";
	}

}
}
