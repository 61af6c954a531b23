/*
 * Chooses normal or retina assets at startup and swaps UI atlases to match. Awake decides retina
 * from the screen-height threshold or ForceRetina and stores the matching resource folder in a
 * static path. Unless OnlyInit is set, each ResolutionSettings then loads its replacement atlas
 * from that folder and assigns it to its reference atlas. The static LoadAtlas and LoadTexture
 * resolve names under that folder, so they depend on Awake having run first.
 */
using UnityEngine;

[System.Serializable]
public class ResolutionSettings
{
	public UIAtlas ReferenceAtlas;
	public string DefaultAtlasName;
	public string RetinaAtlasName;
	private UIAtlas ReplacementAtlas;

	public void Apply(bool retina)
	{
		ReplacementAtlas = ResolutionSwitchController.LoadAtlas(retina ? RetinaAtlasName : DefaultAtlasName, true);
		Debug.Log("Setting atlas [" + ReferenceAtlas.gameObject.name + "] replacement to " + (retina ? RetinaAtlasName : DefaultAtlasName));
		ReferenceAtlas.replacement = ReplacementAtlas;
	}
}

public class ResolutionSwitchController : MonoBehaviour 
{
    public string DefaultPath;
	public string RetinaPath;
    [Header("Atlas settings")]
	public ResolutionSettings[] Settings;
	public static float PixelSize = 1.0f;
	public static bool IsRetina = false;
	public bool OnlyInit = false;

    [Header("Resolution settings")]
	public int RetinaHeight = 1300;

    [Header("Debug options")]
	public bool ForceRetina = true;
	public UILabel DebugLabel;

	private static string _resolutionPath = string.Empty;

	private void Awake()
	{
	    // With RetinaHeight 1300 and ForceRetina off, a 1080-pixel screen is normal and a
	    // 1440-pixel screen is retina.
	    IsRetina = Screen.height >= RetinaHeight || ForceRetina;

        _resolutionPath = IsRetina ? RetinaPath : DefaultPath;

		// Requires a non-empty path; "UI/Retina" becomes "UI/Retina/".
		if (_resolutionPath[_resolutionPath.Length - 1] != '/')
            _resolutionPath += "/";

        Debug.LogFormat("Set {0} resolution", IsRetina ? "Retina" : "Normal");

        if (DebugLabel != null)
	    	DebugLabel.text = string.Format("{0} resolution, Screen height {1}px", IsRetina ? "Retina" : "Normal", Screen.height);

	    if (OnlyInit)
	    {
	    	Debug.LogWarning("Atlas not apply!");
	    	return;
	    }

        ApplyResolutionIndex();
	}

    private void ApplyResolutionIndex()
    {
        for (int i = 0; i < Settings.Length; i++)
        {
            Settings[i].Apply(IsRetina);

            if (i == 0)
                PixelSize = Settings[i].ReferenceAtlas.pixelSize;
        }
    }

	public static UIAtlas LoadAtlas(string path, bool rootResolutionPath = true)
	{
		if (rootResolutionPath)
			return Resources.Load(_resolutionPath + path, typeof(UIAtlas)) as UIAtlas;

		return Resources.Load(path, typeof(UIAtlas)) as UIAtlas;
	}

    public static Texture2D LoadTexture(string path)
    {
	    return Resources.Load(_resolutionPath + "Textures/" + path, typeof(Texture2D)) as Texture2D;
    }
}
