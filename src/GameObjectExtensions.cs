using UnityEngine;

/// <summary>
/// Called as go.GetActive(); it only reads the state and never changes it.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// This method returns the current activeInHierarchy state of a GameObject.
	/// Unity provides an `activeSelf` property on GameObjects to know if they 
	/// have been deactivated by using the `.SetActive(false)` method, however
	/// in some cases this is not correct, and if a parent GameObject of a GameObject
	/// we are trying to enable has been deactivated by using `.SetActive(false)` the
	/// `activeSelf` property will come back as True, when in fact it is not, `activeInHierarchy`
	/// however will come back with the correct value.
	/// More info regarding this issue can be found here:
	/// http://answers.unity3d.com/questions/778669/activeself-vs-activeinheirarchy.html
	/// </summary>
	public static bool GetActive(this GameObject target)
	{
		// This is false when any parent is inactive, even if the object itself was never
		// deactivated.
		return target.activeInHierarchy;
	}
}
