/*
 * Keeps this object at Target's world position, copying it at start and every frame.
 */
using UnityEngine;

public class ObjectPositionSync : MonoBehaviour 
{
	public Transform Target;

	public void Start () 
	{
		transform.position = Target.position;
	}

	public void Update () 
	{
		transform.position = Target.position;
	}
}
