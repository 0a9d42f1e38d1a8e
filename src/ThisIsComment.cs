using UnityEngine;

/// <summary>
/// Has no fields or callbacks, so Unity never calls anything on it.
/// </summary>
public class ThisIsComment : MonoBehaviour {
}
/* 
	Place a script on every word which acts as a comment you want to leave in your game's hierachy.
	These scripts can be used to leave critical information about the scene.
	The scripts will not run start.
	They are so cheap that you won't take any noticable performance hit (if you even get a hit)
	Once you finish development you can always remove them.
*/
