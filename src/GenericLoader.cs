/*
 * Copies progress to a UI slider every frame, and sets the text on the second child's Text
 * component.
 */
using UnityEngine;
using UnityEngine.UI;


public class GenericLoader : MonoBehaviour {
	public Slider slider;
	public float progress;

	// Update is called once per frame
	void Update () 
	{
		slider.value = progress;
	}

	public void SetLoadingTxt(string text)
	{
		transform.GetChild (1).GetComponent<Text> ().text = text;
	}

	public void SetProgress(float progress)
	{
		this.progress = progress;
	}
}
