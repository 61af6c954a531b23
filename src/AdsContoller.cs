/*
 * An empty MonoBehaviour that imports the advertisement namespace but defines no behavior.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsContoller : MonoBehaviour
{

}
