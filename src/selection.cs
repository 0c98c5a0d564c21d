/*
 * Keeps one active avatar in the scene and swaps it on request. Start spawns the first prefab
 * below the camera. After that, number keys, OnSelectionChange strings, prefab names or drop-in
 * calls destroy or retire the current instance and create another, adding a CameraSettings
 * component when the new avatar lacks one. Other scripts reach the live avatar through the static
 * Instance and currentAvatar. A drop-in keeps the previous avatar alive until Update destroys it
 * once its delay has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class selection : MonoBehaviour
{
    float destroyAvatarTime; // the time at which the previous avatar gets destroyed
    public float dropInDestroyDelay = 3; // the length of time before the last avatar is destroyed
    /// <summary>
    /// Set only by dropinAvatarAtLocation and cleared by Update once oldAvatar is destroyed.
    /// </summary>
    bool destroyAvatarAfterDelay;

    public GameObject currentAvatar;
    /// <summary>
    /// Avatar retired by the last drop-in and waiting for destroyAvatarTime; at most one is held at
    /// a time.
    /// </summary>
    GameObject oldAvatar;

    GameObject avatarControls;
    GameObject _controls;

    /// <summary>
    /// Prefabs indexed by number key and by OnSelectionChange; index 0 is the one choice that never
    /// triggers a camera reset.
    /// </summary>
    public List<GameObject> avatars = new List<GameObject>();

    /// <summary>
    /// Parallel to avatars: a non-null entry gives the spawn pose for the avatar at the same index,
    /// and a null one means spawn at the camera.
    /// </summary>
    public List<GameObject> customPosition = new List<GameObject>();
    public List<string> customNames = new List<string>();

    public Transform bobsled_Location;

    /// <summary>
    /// Height above the ground at which an aircraft appears when switching from a non-aircraft
    /// avatar.
    /// </summary>
    public float aircraft_SpawnHeight = 250;
    public float startup_HelicopterHeightModifier = 54;
    public static selection Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// Assigned in Start, so Instance is null until this component's Start has run.
    /// </summary>
    static selection instance;

    void Start()
    {
        instance = this;
        // The first avatar spawns startup_HelicopterHeightModifier units below the camera along
        // its up axis, with the camera's rotation; with the default 54 and an upright camera at
        // y=300, it appears at y=246.
        currentAvatar = Instantiate(avatars[0], CameraController.Instance.gameObject.transform.position - CameraController.Instance.gameObject.transform.up * startup_HelicopterHeightModifier, CameraController.Instance.gameObject.transform.rotation) as GameObject; // the intial starting vehicle
        // The spawn paths in this class add CameraSettings when the prefab lacks one.
        if (currentAvatar.GetComponent<CameraSettings>() == null)
        {
            currentAvatar.AddComponent<CameraSettings>();
        }
    }

    void Update()
    {
        // Key "1" selects index 0, "2" selects index 1, and so on. Only the first nine avatars
        // have a number key, since "10" is no key name.
        for (int i = 0; i < avatars.Count && i < 9; i++)
        {
            if (Input.GetKeyDown((i + 1).ToString()))
            {
                selectAvatar(i);
            }
        }
        // Destruction waits until Time.time reaches destroyAvatarTime; if oldAvatar is already
        // gone, the flag stays set until the next drop-in sets it again.
        if (destroyAvatarAfterDelay)
        {
            if (oldAvatar != null)
            {
                if (Time.time >= destroyAvatarTime)
                {
                    Destroy(oldAvatar);
                    destroyAvatarAfterDelay = false;
                    oldAvatar = null;
                }
            }
        }

    }

    /// <summary>
    /// Maps menu labels to prefab indices 0 to 5; any other string does nothing.
    /// </summary>
    public void OnSelectionChange(string val)
    {
        switch(val)
        {
            case "Helicopter":
                selectAvatar(0);
                break;
            case "Bobsled":
                selectAvatar(1);
                break;
            case "Skeleton":
                selectAvatar(2);
                break;
            case "Luge":
                selectAvatar(3);
                break;
            case "Snowboard (Jake)":
                selectAvatar(4);
                break;
            case "Snowboard (Sally)":
                selectAvatar(5);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Replaces the current avatar with avatars[num], after logging num+1 to match the key pressed.
    /// An index at or past the end of avatars is ignored, and customPosition must have an entry at
    /// num.
    /// </summary>
    void selectAvatar(int num)
    {
        Debug.Log("avatar " + (num + 1).ToString() + " selected");
        if (num < avatars.Count)
        {
            if (currentAvatar)
            {
                Destroy(currentAvatar);
            }

            if (customPosition[num] == null)
            {
                currentAvatar = Instantiate(avatars[num], CameraController.Instance.gameObject.transform.position, CameraController.Instance.gameObject.transform.rotation) as GameObject;
            }
            else
            {
                currentAvatar = Instantiate(avatars[num], customPosition[num].transform.position, customPosition[num].transform.rotation) as GameObject;
            }
            if (currentAvatar.GetComponent<CameraSettings>() == null)
            {
                currentAvatar.AddComponent<CameraSettings>();
            }

            // Any object named crashText left from a previous avatar is removed on every switch.
            GameObject crashText = GameObject.Find("crashText");
            if (crashText)
            {
                Destroy(crashText);
            }
            // reset camera position if avatar changed and it isn't helicopter
            if (num != 0)
            {
                Menu.Instance.resetCameraPosition();
            }
        }
    }
    // select avatar and set location in terms of a string name
    public void selectAvatar(string avatarName)
    {
        Debug.Log("avatar " + avatarName + " selected");
        GameObject selectedAvatar = null;
        int selectedIndex = 0;

        // The loop has no break, so if two prefabs share the name, the later one wins; no match
        // leaves selectedAvatar null and nothing changes.
        for (int i = 0; i < avatars.Count; i++)
        {
            if (avatars[i].name == avatarName)
            {
                selectedAvatar = avatars[i];
                selectedIndex = i;
            }
        }

        if (selectedAvatar != null)
        {
            Vector3 spawnPosition = Vector3.zero;
            Quaternion spawnRotation = Quaternion.identity;

            // With no current avatar, the new one spawns at the world origin with no rotation.
            if (currentAvatar)
            {
                if (selectedAvatar.tag == "Player_Bobsled")
                {
                    spawnPosition = bobsled_Location.position;
                    spawnRotation = bobsled_Location.rotation;
                }
                else if (selectedAvatar.tag == "Player_Aircraft")
                {
                    if (currentAvatar.tag != "Player_Aircraft")
                    {
                        // Casting down from y=10000 over 20000 units reaches terrain anywhere
                        // between y=10000 and y=-10000; a hit at y=40 with the default
                        // aircraft_SpawnHeight places the aircraft at y=290.
                        Vector3 skyStartPoint = new Vector3(currentAvatar.transform.position.x, 10000, currentAvatar.transform.position.z);

                        RaycastHit terrainSurface;
                        if (Physics.Raycast(new Ray(skyStartPoint, -Vector3.up), out terrainSurface, 20000))
                        {
                            spawnPosition = new Vector3(terrainSurface.point.x, terrainSurface.point.y + aircraft_SpawnHeight, terrainSurface.point.z);
                        }
                        else
                        {
                            spawnPosition = new Vector3(currentAvatar.transform.position.x, currentAvatar.transform.position.y + aircraft_SpawnHeight, currentAvatar.transform.position.z);
                        }
                    }
                    else
                    {
                        spawnPosition = currentAvatar.transform.position;
                    }

                    spawnRotation = currentAvatar.transform.rotation;
                }
                else
                {
                    Vector3 skyStartPoint = new Vector3(currentAvatar.transform.position.x, 10000, currentAvatar.transform.position.z);

                    RaycastHit terrainSurface;
                    if (Physics.Raycast(new Ray(skyStartPoint, -Vector3.up), out terrainSurface, 20000))
                    {
                        // Ground avatars sit 0.25 units above the hit point; without a hit, they
                        // take the old avatar's position.
                        spawnPosition = new Vector3(terrainSurface.point.x, (terrainSurface.point.y + 0.25f), terrainSurface.point.z);
                    }
                    else
                    {
                        spawnPosition = currentAvatar.transform.position;
                    }

                    spawnRotation = currentAvatar.transform.rotation;
                }

                Destroy(currentAvatar);
            }

            currentAvatar = Instantiate(selectedAvatar, spawnPosition, spawnRotation) as GameObject;
            if (currentAvatar.GetComponent<CameraSettings>() == null)
            {
                currentAvatar.AddComponent<CameraSettings>();
            }

            GameObject crashText = GameObject.Find("crashText");
            if (crashText)
            {
                Destroy(crashText);
            }
            // reset camera position if avatar changed and it isn't helicopter
            if (selectedIndex != 0)
            {
                Menu.Instance.resetCameraPosition();
            }
        }
    }
    // drop in an avatar at a given location and destroy the previous one after a delay
    public void dropinAvatarAtLocation(int avatarIndex, Vector3 location, Vector3 rotation)
    {
        if (currentAvatar)
        {
            // The old avatar is kept for dropInDestroyDelay seconds rather than destroyed at once.
            // If another drop-in arrives before then, the earlier old avatar is destroyed now.
            if (oldAvatar)
            {
                Destroy(oldAvatar);
            }
            oldAvatar = currentAvatar;
            destroyAvatarTime = Time.time + dropInDestroyDelay;
            destroyAvatarAfterDelay = true;
        }
        // avatarIndex must be a valid index into avatars; rotation is taken as Euler angles in
        // degrees and applied as local angles.
        currentAvatar = Instantiate(avatars[avatarIndex]);
        currentAvatar.transform.position = location;
        currentAvatar.transform.localEulerAngles = rotation;
        if (currentAvatar.GetComponent<CameraSettings>() == null)
        {
            currentAvatar.AddComponent<CameraSettings>();
        }
    }

    /// <summary>
    /// Toggles the on-screen controls of the current avatar; when it has no GUIController, the null
    /// access is caught and an error is logged instead.
    /// </summary>
    void switchButtons()
    {
        try
        {
            currentAvatar.GetComponent<GUIController>().showControls = !currentAvatar.GetComponent<GUIController>().showControls;
        }
        catch
        {
            Debug.LogError("There is not a GUIControler script on " + currentAvatar.name);
        }
    }
}
