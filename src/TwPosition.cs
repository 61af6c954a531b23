/*
 * Moves the local position from From toward To over Duration seconds, then wraps around or stops
 * at To.
 */
using UnityEngine;

public class TwPosition : MonoBehaviour
{
	public Vector3 From;
	public Vector3 To;
	public float Duration;
	public bool Loop;
	
	private Transform _transform;
	private float _time;
	
	public void Awake()
	{
		_transform = transform;
	}
	
	// Use this for initialization
	public void Start()
	{
		if(Duration == 0)
			Duration = 0.01f;	// avoid DIV/0 error
		
		// calc start position
		Vector3 currentPosition = _transform.localPosition;
		
		// Starts from the progress the current position implies: From (0,0,0) and To (10,0,0) at
		// (5,0,0) give 0.5.
		_time = (currentPosition - From).magnitude / (To - From).magnitude;
	}
	
	// Update is called once per frame
	public void Update() 
	{
		if(_time >= 0.0f)
		{
			_time += Time.deltaTime / Duration;
			if(_time > 1.0f)
			{
				if(Loop)
				{
					// Subtracting one keeps the overshoot, so 1.2 wraps to 0.2.
					_time--;
				}
				else
				{
					_time = 1.0f;
				}
			}
			
			_transform.localPosition = Vector3.Lerp(From, To, _time);
			// -1 stops further updates once the final position is written.
			if(_time == 1.0f && !Loop)
				_time = -1.0f;
		}
	}
}
