/*
 * An empty component that the scene hands to GameMainScript as cloudScript.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour
{
}
