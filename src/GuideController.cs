/*
 * Fills the instruction box's title and five text fields from LocalizeManager in Start, and closes
 * the box from its cancel button.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideController : MonoBehaviour
{
	[SerializeField]
	private Button cancelButton;
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text field1;
	[SerializeField]
	private Text field2;
	[SerializeField]
	private Text field3;
	[SerializeField]
	private Text field4;
	[SerializeField]
	private Text field5;

	private void Start ()
	{
		cancelButton.onClick.AddListener (onCancelBox);
		// The keys instruction and ins_field1 to ins_field5 map one to one to the title and the
		// five fields.
		title.text = LocalizeManager.instance.getLocalizedValue ("instruction");
		field1.text = LocalizeManager.instance.getLocalizedValue ("ins_field1");
		field2.text = LocalizeManager.instance.getLocalizedValue ("ins_field2");
		field3.text = LocalizeManager.instance.getLocalizedValue ("ins_field3");
		field4.text = LocalizeManager.instance.getLocalizedValue ("ins_field4");
		field5.text = LocalizeManager.instance.getLocalizedValue ("ins_field5");
	}

	/// <summary>
	/// Closing plays a click, asks AdmobController for an interstitial with ADSTATE_OTHER, then
	/// destroys the box after 0.05 s.
	/// </summary>
	private void onCancelBox ()
	{
		SoundController.instance.playSound (SoundController.BUTTON1_SOUND);
		AdmobController.instance.showInterstitial (AdmobController.ADSTATE_OTHER);
		Destroy (gameObject, 0.05f); 
	}

	private void Update ()
	{
	
	}
}
