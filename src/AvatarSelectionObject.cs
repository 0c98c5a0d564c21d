using UnityEngine;

/// <summary>
/// One tile of the menu's avatar page: the avatar prefab it selects, whether it can be chosen, and
/// the texture drawn as its tile. The menu activates these objects only while it is open.
/// </summary>
public class AvatarSelectionObject : MonoBehaviour
{
	public GameObject avatar;
	public bool isAvailable = true;
	public Texture renderTexture;
}
