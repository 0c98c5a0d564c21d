// The rules, branches and error paths that the jobs rest on, related cases grouped.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the game's rules through the GameTest helpers. Each fact starts the game with Play or
/// loads a scene, then drives it with key presses, clicks, axis values or direct changes to
/// transforms and fields. It advances a set number of frames and then asserts on component state
/// and on what was printed or drawn. Most assertions hold only after those frames, so the order of
/// setup, frame steps and checks matters.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void BobsledTimerTruncatesToCentiseconds()
    {
        Play();
        Press("2");
        // The formatter is a non-public instance method, so it is reached by reflection with
        // Instance and NonPublic flags. GetMethod gives null if the name or flags stop matching,
        // and the Invoke below then throws.
        MethodInfo format = typeof(bobsled).GetMethod("FormatSeconds", BindingFlags.Instance | BindingFlags.NonPublic);
        string Format(float seconds) => (string)format.Invoke(Avatar.GetComponent<bobsled>(), new object[] { seconds });
        // 75.456 s is 1 minute and 15.456 s. The expected 45 rather than 46 shows the fraction is
        // cut to centiseconds, not rounded.
        Assert.Equal("01:15.45", Format(75.456f));
        // 59.999 s stays at 00:59.99 and does not round up to 01:00.00.
        Assert.Equal("00:59.99", Format(59.999f));
        // 6000 s is 100 minutes, so the minutes field grows past two digits instead of wrapping.
        Assert.Equal("100:00.00", Format(6000f));
    }

    [Fact]
    public void CameraSettingsPickPresetAndDistanceFromTheTag()
    {
        Play();
        CameraController camera = CameraController.Instance;
        Assert.Equal((CameraPreset.Aircraft, 23f), (camera.curPreset, camera.startDistance));
        Press("2");
        Assert.Equal((CameraPreset.Bobsled, 7f), (camera.curPreset, camera.startDistance));
        Press("5");
        Assert.Equal((CameraPreset.Skier, 7f), (camera.curPreset, camera.startDistance));
        // Key 7 selects avatars[6], so retagging that entry makes the next selection carry no
        // accepted tag.
        selection.Instance.avatars[6].tag = "Untagged";
        Press("7");
        // An unaccepted tag falls back to preset None and distance 15, and the warning names the
        // clone.
        Assert.Equal((CameraPreset.None, 15f), (camera.curPreset, camera.startDistance));
        Assert.True(Printed("Warning: Snowboard (Marmot)(Clone) does not have an acceptable tag"));
    }

    [Fact]
    public void UnreportedResolutionOpensTheErrorPopup()
    {
        Play();
        Press("Menu Button");
        Click(325, 440);
        Click(850, 295);
        // No SetResolution line means the chosen resolution was not applied.
        Assert.False(Printed("SetResolution"));
        Assert.True(Drew("video_error_popup"));
        Assert.False(Drew("menu_video"));
        // The popup slows time to 0.00001 instead of 0, and closing it restores 1.
        Assert.Equal(0.00001f, Time.timeScale);
        Click(965, 600);
        Assert.False(Drew("video_error_popup"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WebListsIgnoreTheirFirstEventAndUnknownEntries()
    {
        Play();
        // Each tuple holds a list object, a known entry and the line expected once that entry
        // opens.
        var lists = new[]
        {
            ("Info_web", "You Here 2", "OpenURL: http://www.norderel.com"),
            ("Maps_web", "Village", "OpenURL: http://www.aspenchamber.org/how-to-get-here/maps/"),
            ("Norderel_web", "Contact", "OpenURL: http://www.norderel.com/Contact_NordeRel.htm"),
            ("Sponsors_web", "Your Site 5", "OpenURL: http://www.instantstreetview.com/2nd08uz130nplz125zrhz4p"),
            ("Whistler_web", "Rentals", "OpenURL: http://www.aspentalreria.com/plan-your-vacation/equipment-rentals-and-retail-shops")
        };
        foreach (var (list, entry, opened) in lists)
        {
            Send(list, "OnSelectionChange", entry);
            Send(list, "OnSelectionChange", "Nowhere");
            // The first event is ignored and the unknown entry opens nothing, so output is still
            // empty here.
            Assert.Empty(output);
            Send(list, "OnSelectionChange", entry);
            // Single also proves only one line was printed. The text after the first space is
            // compared, dropping the leading word of the printed line.
            Assert.Equal(opened, output.Single().Substring(output.Single().IndexOf(' ') + 1));
            // Clearing the output gives each list an empty output to start from.
            output.Clear();
        }
    }

    [Fact]
    public void StreetViewScaleBeyondItsDistancesAndTenSecondReuse()
    {
        Play();
        Transform sign = Find("StreetViewSign").transform;
        Avatar.transform.position = sign.position + new Vector3(0, 0, 300);
        Frames(1);
        // At 300 units the sign is scaled up to 25 and lifted to 17.5.
        Assert.Equal(new Vector3(25, 25, 25), sign.localScale);
        Near(17.5f, sign.position.y);
        Avatar.transform.position = sign.position + new Vector3(0, 0, 8);
        Frames(1);
        // At 8 units it returns to scale 1 and height 5.5.
        Assert.Equal(Vector3.one, sign.localScale);
        Near(5.5f, sign.position.y);
        Vector3 inside = Position("StreetView"), outside = inside + new Vector3(0, 0, -40);
        Avatar.transform.position = inside;
        Frames(1);
        Avatar.transform.position = outside;
        Frames(1);
        Avatar.transform.position = inside;
        Frames(1);
        // Re-entering right after leaving opens no second page.
        Assert.Single(output, line => line.Contains("OpenURL"));
        Avatar.transform.position = outside;
        // Staying outside for 500 frames lets the reuse window pass, so the next entry opens a
        // second page.
        Frames(500);
        Avatar.transform.position = inside;
        Frames(1);
        Assert.Equal(2, output.Count(line => line.Contains("OpenURL")));
    }

    [Fact]
    public void SelectionByNamePlacesEachKindOfAvatar()
    {
        Play();
        Press("6");
        Frames(5);
        // The ground is taken as 1.25 below the avatar placed by key 6.
        Vector3 ground = Avatar.transform.position - new Vector3(0, 1.25f, 0);
        selection.Instance.selectAvatar("Helicopter");
        // The helicopter is placed 250 above that ground.
        Near(ground + new Vector3(0, 250, 0), Avatar.transform.position);
        Vector3 flying = Avatar.transform.position;
        selection.Instance.selectAvatar("Helicopter");
        // Selecting the helicopter again while flying leaves it where it is.
        Near(flying, Avatar.transform.position);
        selection.Instance.selectAvatar("Luge");
        Near(Position("BobsledStart"), Avatar.transform.position);
        Press("6");
        Frames(5);
        ground = Avatar.transform.position - new Vector3(0, 1.25f, 0);
        selection.Instance.selectAvatar("Snowboard (Jake)");
        // Jake is placed 0.25 above the ground.
        Near(ground + new Vector3(0, 0.25f, 0), Avatar.transform.position);
    }

    [Fact]
    public void OnScreenInputsDecaySnapAndElevateOnlyAircraft()
    {
        Play();
        GUIController controls = Avatar.GetComponent<GUIController>();
        MouseDown(357, 918);
        // Holding the on-screen control keeps elevation at 1.
        Assert.Equal(1f, controls.input_Elevation);
        MouseUp();
        Frames(36);
        Near(0.26f, controls.input_Elevation, 0.001f);
        Frames(1);
        // After release the input falls by 0.02 per frame, from 0.26 to 0.24.
        Near(0.24f, controls.input_Elevation, 0.001f);
        Frames(1);
        // The next step snaps to exactly 0 instead of going on to 0.22.
        Assert.Equal(0f, controls.input_Elevation);
        MouseDown(152, 913);
        Assert.Equal(-1f, controls.input_Vertical);
        MouseUp();
        Frames(38);
        Assert.Equal(0f, controls.input_Vertical);
        Press("5");
        MouseDown(357, 918);
        // The avatar from key 5 ignores the elevation control, so its input stays 0.
        Assert.Equal(0f, Avatar.GetComponent<GUIController>().input_Elevation);
    }

    [Fact]
    public void TreesLoadNearALowAvatarAndUnloadAfterTheDelayAway()
    {
        Play(1);
        TreeManager trees = Find("TreeManager").GetComponent<TreeManager>();
        TerrainTreeData data = trees.terrainData[0];
        Avatar.transform.position = new Vector3(0, 300, -100);
        Frames(50);
        // At height 300 no chunk is enabled.
        Assert.DoesNotContain(data.treeChunks, c => c.chunkEnabled);
        Avatar.transform.position = new Vector3(0, 60, -100);
        Frames(50);
        // At height 60 over the same point, chunks load and spawn trees.
        Assert.Contains(data.treeChunks, c => c.chunkEnabled && c.spawnedTrees.Count > 0);
        // A one-second delay keeps the unload check short.
        trees.chunkUnloadDelay = 1f;
        Avatar.transform.position = new Vector3(5000, 60, -100);
        Frames(40);
        // 40 frames after moving away the delay has not yet passed, so chunks stay enabled.
        Assert.Contains(data.treeChunks, c => c.chunkEnabled);
        Frames(20);
        // After 20 more frames every chunk is disabled and emptied, and the counter is drawn as 0.
        Assert.DoesNotContain(data.treeChunks, c => c.chunkEnabled || c.spawnedTrees.Count > 0);
        Assert.True(Drew("Total Spawned Trees: 0"));
        Avatar.transform.position = new Vector3(0, 60, -100);
        Frames(50);
        Assert.Contains(data.treeChunks, c => c.chunkEnabled && c.spawnedTrees.Count > 0);
    }

    [Fact]
    public void HelicopterCrashesOnlyOverTheThreshold()
    {
        Play();
        Rigidbody body = Avatar.GetComponent<Rigidbody>();
        Avatar.transform.position = new Vector3(0, 60, 44.5f);
        body.velocity = new Vector3(0, 0, 10);
        Frames(10);
        // At speed 10 the collision is logged, but the helicopter child survives and no crash text
        // appears.
        Assert.True(Printed("collision speed: 10"));
        Assert.NotNull(Avatar.GetComponentInChildren<helicopter>());
        Assert.Null(Find("crashText"));
        Avatar.transform.position = new Vector3(0, 60, 44.5f);
        body.velocity = new Vector3(0, 0, 10.5f);
        Frames(10);
        // At 10.5 the helicopter is removed and crash text appears, so the threshold lies between
        // 10 and 10.5.
        Assert.Null(Avatar.GetComponentInChildren<helicopter>());
        Assert.NotNull(Find("crashText"));
    }

    [Fact]
    public void SplashWithoutItsTextureLogsAndGoesAtOnce()
    {
        Host.LoadScene("Whistler1");
        // The texture is cleared before the first frame runs.
        Find("Splash").GetComponent<SplashScreen>().splashScreen = null;
        Frames(1);
        Assert.True(Printed("Error: The splash screen has not been assigned!"));
        // Without the texture the splash logs an error and is removed at once, without drawing its
        // progress bar.
        Assert.Null(Find("Splash"));
        Assert.False(Drew("progress_bar"));
    }

    [Fact]
    public void MenuLogsAnAvatarWithAWrongTag()
    {
        Host.LoadScene("Whistler1");
        // Retagging entry 3 to Player breaks the tag rule for the Luge.
        Find("AvatarSelection").GetComponent<selection>().avatars[3].tag = "Player";
        Frames(1);
        // The error is logged once, not once per frame.
        Assert.Single(output, line => line.Contains("does not have a proper tag"));
        Assert.True(Printed("Error: The Avatar Luge does not have a proper tag!"));
    }

    [Fact]
    public void CameraPansOnlyWithoutOverridesAndWrapsAt360()
    {
        Play();
        CameraController camera = CameraController.Instance;
        for (int i = 1; i <= 7; i++)
        {
            Press("C");
            Frames(15);
            // Each press of C adds 45 degrees to the wanted yaw.
            Near(45 * i, camera.wantedYawRotationAngle);
        }
        Press("C");
        Frames(15);
        // The eighth press reaches 360, which wraps to 0.
        Near(0, camera.wantedYawRotationAngle);
        camera.overridePresets = true;
        Press("C");
        Frames(15);
        // With overridePresets set, C no longer changes the yaw.
        Near(0, camera.wantedYawRotationAngle);
    }

    [Fact]
    public void CameraComesInBehindSceneryAndResumesItsZoom()
    {
        Play(30);
        CameraController camera = CameraController.Instance;
        Host.SetAxis("Mouse ScrollWheel", -1);
        Frames(1);
        Host.SetAxis("Mouse ScrollWheel", 0);
        Frames(60);
        float zoom = camera.curDistance;
        // One frame of scrolling at -1 zooms out past 25.
        Assert.True(zoom > 25);
        GameObject blocker = new GameObject("Blocker");
        blocker.transform.position = Avatar.transform.position + new Vector3(0, 0, -10);
        // A 30 by 30 collider placed 10 behind the avatar blocks the camera's line, pulling it in
        // under 10.
        blocker.transform.localScale = new Vector3(30, 30, 1);
        blocker.AddComponent<BoxCollider>();
        Frames(5);
        Assert.True(camera.curDistance < 10);
        Object.Destroy(blocker);
        Frames(100);
        // Once the blocker is gone, the camera returns to the saved zoom within 0.1.
        Near(zoom, camera.curDistance, 0.1f);
    }

    [Fact]
    public void TeleportPlacesSkiersAtTheMarkAndSwapsBobsledsForJake()
    {
        Play();
        Press("2");
        Press("Menu Button");
        MouseDown(960, 560);
        // Teleporting from the bobsled replaces it with Jake at the lodge.
        Assert.Equal("Snowboard (Jake)(Clone)", Avatar.name);
        Assert.Equal(Position("Lodge"), Avatar.transform.position);
    }

    [Fact]
    public void DropInNeedsTheHelicopterAndQuitIsHiddenOnTheWeb()
    {
        Play();
        Press("5");
        GameObject jake = Avatar;
        Press("Menu Button");
        Click(325, 320);
        // Drop-in does nothing without the helicopter: the avatar is unchanged and no map is
        // drawn.
        Assert.Equal(jake, Avatar);
        Assert.False(Drew("menu_map"));
        Host.webPlayer = true;
        Press("Menu Button");
        // As a web player the quit button is not drawn, and clicking where it sits prints nothing.
        Assert.False(Drew("button_Quit"));
        Click(325, 920);
        Assert.False(Printed("Quit"));
    }

    [Fact]
    public void BobsledBelowCrashSpeedHoldsItsRidersAndCrashTextShowsOnce()
    {
        Play();
        Press("2");
        GameObject sled = Avatar;
        Rigidbody body = sled.GetComponent<Rigidbody>();
        sled.transform.position = new Vector3(-100, 5.5f, 50);
        body.velocity = new Vector3(0, 0, 45);
        Frames(5);
        // At speed 45 the riders stay parented to the sled and no crash text appears.
        Assert.Equal(sled.transform, Find("Rider 1").transform.parent);
        Assert.Null(Find("crashText"));
        for (int i = 0; i < 2; i++)
        {
            sled.transform.position = new Vector3(-100, 5.5f, 50);
            body.velocity = new Vector3(0, 0, 60);
            Frames(5);
        }
        // Two crashes at speed 60 detach the riders, yet only one crashText exists.
        Assert.Null(Find("Rider 1").transform.parent);
        Assert.Single(Host.SceneObjects(), g => g.name == "crashText");
    }

    [Fact]
    public void RiderSlidesFasterOnSteeperGround()
    {
        Play();
        Press("7");
        Frames(60);
        snowboardControl control = Avatar.GetComponent<snowboardControl>();
        Assert.False(control.sliding);
        GameObject steep = new GameObject("Steep");
        steep.transform.position = new Vector3(-300, 20, -300);
        // A box tilted 60 degrees makes a steep slope under the rider.
        steep.transform.rotation = Quaternion.Euler(60, 0, 0);
        steep.transform.localScale = new Vector3(20, 2, 40);
        steep.AddComponent<BoxCollider>();
        Avatar.transform.position = new Vector3(-300, 22.5f, -300);
        Frames(20);
        Assert.True(control.sliding);
        // The slide speed is the angle divided by 10, so a 60-degree slope gives 6.
        Near(control.angle / 10, Field<float>(control, "slideSpeed"));
        Near(60, control.angle, 0.5f);
    }

    [Fact]
    public void StanceChangesOnlyAtLowSpeed()
    {
        Play();
        Press("5");
        Host.SetAxis("Vertical", 1);
        Frames(60);
        Press("Change Stance");
        // After 60 frames at full forward the stance cannot change, so Riding stays active.
        Assert.True(Find("Riding").activeSelf);
        Host.SetAxis("Vertical", -1);
        Frames(40);
        Host.SetAxis("Vertical", 0);
        Frames(10);
        Press("Change Stance");
        // Once braked and stopped, the stance changes to Walking and back again.
        Assert.True(Find("Walking").activeSelf);
        Press("Change Stance");
        Assert.True(Find("Riding").activeSelf);
    }
}
