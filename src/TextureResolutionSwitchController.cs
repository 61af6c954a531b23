/*
 * Loads a named texture from the resolution folder into a UITexture and scales a non-zero border
 * by the global PixelSize, so it relies on ResolutionSwitchController having set those statics.
 */
using UnityEngine;

public class TextureResolutionSwitchController : MonoBehaviour
{
	public UITexture Texture;
	public string TextureName;
	public Vector4 Border;

	[ContextMenu("Update")]
	private void Awake()
	{
		Texture.mainTexture = ResolutionSwitchController.LoadTexture(TextureName);
		if (Border != Vector4.zero)
		{
			// With Border (20,20,20,20) and PixelSize 0.5, the applied border is (40,40,40,40).
			Texture.border = Border / ResolutionSwitchController.PixelSize;
			Texture.mPixelSize = ResolutionSwitchController.PixelSize;
		}
	}

    [ContextMenu("Update Texture Name")]
    private void UpdateTextureName()
    {
        // Copies the component's current texture name and border into the serialized fields, then
        // applies them as Awake does.
        Texture = GetComponent<UITexture>();

        if(Texture.mainTexture != null)
        {
            TextureName = Texture.mainTexture.name;
            Texture.mainTexture = ResolutionSwitchController.LoadTexture(TextureName);
        }
	    
		Border = Texture.border;
		if (Border != Vector4.zero)
		{
			Texture.border = Border / ResolutionSwitchController.PixelSize;
			Texture.mPixelSize = ResolutionSwitchController.PixelSize;
		}
    }

    [ContextMenu("Unset Texture")]
    private void UnsetTexture()
    {
        Texture = GetComponent<UITexture>();
        Texture.mainTexture = null;
    }
}
