using UnityEngine;

public class UIPlatform : MonoBehaviour
{
	public bool OnlyOne = false;
	public GameObject[] TouchCtrl;
	public GameObject[] KeyCtrl;
    
	public void OnEnable()
	{
		// Unity sends OnEnable only to an enabled component, so this guards a direct call made
		// while it is disabled.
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
