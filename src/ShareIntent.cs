/*
 * Builds a shareable result card and opens the Android share chooser. The static ShareGame routes
 * through the instance stored in Awake and raises ShareGameEvent before capture starts. The
 * coroutine fills the labels and progress widgets from GamesSystem averages, shows the card, and
 * waits two frame ends. GetShareImage then renders ShareCamera, reads ShareTexture into a PNG and
 * hides the card. SaveShareImage writes the PNG to Screenshot.png under the persistent data path,
 * and ShareImage sends that file in an ACTION_SEND intent.
 */
using UnityEngine;
using System;
using System.Collections;


public class ShareIntent : MonoBehaviour
{
    public GameObject ShareObject;
    public Camera ShareCamera;
    public RenderTexture ShareTexture;
    public UIProgressRadial[] Progresses;
    public UILabel PQ;
    public UILabel SID;
    public UIWreath Wreath;

    #region Share Game
    /// <summary>
    /// Holds the ShareIntent that last ran Awake. ShareGame needs one to exist.
    /// </summary>
    private static ShareIntent _instance;
    public static event Action ShareGameEvent;

    public void OnShareGame()
    {
        if (ShareGameEvent != null)
        {
            ShareGameEvent();
        }

        StartCoroutine(DoCallGame());
    }

    public static void ShareGame()
    {
        _instance.OnShareGame();
    }

    void Awake()
    {
        _instance = this;
    }

    IEnumerator DoCallGame()
    {
        SID.text = User.SID.value.ToString();
        // Progresses order is memory, attention, thinking.
        Progresses[0].Value = GamesSystem.GetAveragePQ(GameKind.Memory);
        Progresses[1].Value = GamesSystem.GetAveragePQ(GameKind.Attention);
        Progresses[2].Value = GamesSystem.GetAveragePQ(GameKind.Thinking);

        var pq = GamesSystem.GetTotalAveragePQ();
        // Scaled to a whole percentage, for example 0.734 gives "73".
        PQ.text = (pq * 100f).ToString("0");
        Wreath.Value = pq;

        ShareObject.SetActive(true);

        // Two end-of-frame waits let the newly activated card and its updated widgets go through
        // frame updates before the camera renders it.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // The path below must match the one SaveShareImage writes.
        SaveShareImage(GetShareImage());
        ShareImage(Application.persistentDataPath + "/Screenshot.png", "subject", "Share", string.Empty);
    }

    void ShareImage(string imgFilePath, string subject, string title, string message)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // Intent setters return the intent, so they are called with an AndroidJavaObject result.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/png");


        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        // The shared file is referenced by a file URI built from the persistent path.
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", imgFilePath);
        AndroidJavaObject fileUri = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileUri);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share using");
        currentActivity.Call("startActivity", jChooser);


    }

    void SaveShareImage(byte[] bytes)
    {
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Screenshot.png", bytes);
        Debug.Log(Application.persistentDataPath + "/Screenshot.png");
    }

    byte[] GetShareImage()
    {
        // The Render Texture in RenderTexture.active is the one
        // that will be read by ReadPixels.
        var currentRT = RenderTexture.active;
        // The render happens first, and ReadPixels then copies from ShareTexture once it is made
        // active.
        ShareCamera.Render();
        // Make a new texture and read the active Render Texture into it.
        RenderTexture.active = ShareTexture;

        // RGB24 without mipmaps, so the PNG has no alpha.
        var image = new Texture2D(ShareTexture.width, ShareTexture.height, TextureFormat.RGB24, false);
        image.ReadPixels(new Rect(0, 0, ShareTexture.width, ShareTexture.height), 0, 0);

        // Restore previously active render texture.
        RenderTexture.active = currentRT;

        // The card is hidden again once its pixels are captured.
        ShareObject.SetActive(false);

        var png = image.EncodeToPNG();
        // Only the PNG bytes are kept, so the temporary texture is destroyed.
        Destroy(image);
        return png;
    }
    #endregion
}
