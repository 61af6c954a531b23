using UnityEngine;

public class UIPlatform : MonoBehaviour
{
	public bool OnlyOne = false;
	public GameObject[] TouchCtrl;
	public GameObject[] KeyCtrl;
    
	public void OnEnable()
	{
		// OnEnable also runs for a disabled component being re-enabled; this guards calls made
		// otherwise.
		if (!enabled) return;
        
		if (AApplication.IsTouch())
		{
			TouchCtrl.SetActive(true);
			KeyCtrl.SetActive(false);
		}
		else
		{
			TouchCtrl.SetActive(false);
			KeyCtrl.SetActive(true);
		}

        // With OnlyOne, switching happens on the first enable only.
        if(OnlyOne)
        	enabled = false;
	}
}
