/*
 * Debug label that shows the user's SID and token as SID.Token, coloured by whether the platform's
 * local user is authenticated; it refreshes when either value changes and once at start.
 */
using UnityEngine;
using Game.ParamSystem;

namespace Game.Remote.UI.Components
{
	public class UIDebug : MonoBehaviour
	{
	    public UILabel label;

	    public Color NoAuthColor = Color.red;
	    public Color AuthColor = Color.green;

	    private void Start()
	    {
	        User.SID.Subscribe(OnChangeData);
	        User.Token.Subscribe(OnChangeData);
	        OnChangeData(0);
	    }

	    void OnChangeData(int value)
	    {
	        UpdateData();
	    }

	    void UpdateData()
	    {
	        label.text = string.Format("{0}.{1}", User.SID.value, User.Token.value);
	        label.color = Social.localUser.authenticated ? AuthColor : NoAuthColor;
	    }
	}
}
