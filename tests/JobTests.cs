// One short test for each job of ../shared/JOBS.md, played through the example's scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
    /// <summary>
    /// Used by J11, where the first avatar is expected 5 units below this point.
    /// </summary>
    static readonly Vector3 CameraStart = new Vector3(0, 65, -100);

    /// <summary>
    /// Clicks the pause menu entry for a page at x 325, 60 pixels lower for each page value below y
    /// 200. Value 2, for example, is clicked at (325, 320), the spot J10 presses by hand.
    /// </summary>
    static void MenuPage(MenuPage page) { Click(325, 200 + 60 * (int)page); }

    [Fact]
    public void J01_LaunchLoadsWhistler1()
    {
        Host.LoadScene("Launch");
        // One click at (300, 700) on the launch scene is expected to load Whistler1. The host logs
        // this as a LoadLevel line, and the Menu object must be present.
        Click(300, 700);
        Assert.Equal("Whistler1", Application.loadedLevelName);
        Assert.True(Printed("LoadLevel: Whistler1"));
        Assert.NotNull(GameObject.Find("Menu"));
    }

    [Fact]
    public void J02_SplashBarGrowsThenTheSplashGoes()
    {
        // A 960×540 screen is half of 1920×1080, so the bar sizes below are full-size values times
        // 0.5.
        Host.SetScreen(960, 540);
        Play(125);
        Assert.Equal(new Rect(0, 0, 960, 540), Drawn("splash").rect);
        Rect bar = Drawn("progress_bar").rect;
        Near(603 * 0.5f, bar.x);
        // The bar fills over 5 seconds and lags Time.time by 0.02. At Time.time 2.52 its width is
        // 545 × 2.5 / 5 × 0.5 = 136.25, while the overlay stays at its full 272.5.
        Near(545 * (Time.time - 0.02f) / 5 * 0.5f, bar.width);
        Assert.Equal(545 * 0.5f, Drawn("progress_bar_overlay").rect.width);
        // After 127 more frames, 252 in all, the Splash object must be gone and nothing drawn as
        // splash.
        Frames(127);
        Assert.Null(Find("Splash"));
        Assert.False(Drew("splash"));
    }

    [Fact]
    public void J03_IntroFadesRaisesTheSoundThenShowsTheTips()
    {
        Play(1);
        AudioSource sound = Avatar.GetComponentInChildren<AudioSource>();
        Material movie = Find("MovieOverlay").GetComponent<Renderer>().material, background = Find("BackgroundOverlay").GetComponent<Renderer>().material;
        // After 25 frames the sound is about halfway up (0.5, give or take 0.021) and both
        // overlays have faded below alpha 0.1. Forty frames later it is at full volume.
        Frames(25);
        Near(0.5f, sound.volume, 0.021f);
        Assert.True(movie.color.a < 0.1f && background.color.a < 0.1f);
        Frames(40);
        Assert.Equal(1f, sound.volume);
        Assert.NotNull(Find("Intro"));
        // Scrolling down for three frames dismisses the Intro within the following 30 frames and
        // starts the tips.
        Host.SetAxis("Mouse ScrollWheel", -1);
        Frames(3);
        Host.SetAxis("Mouse ScrollWheel", 0);
        Frames(30);
        Assert.Null(Find("Intro"));
        GUIText text = Find("IntroText(Clone)").GetComponent<GUIText>();
        var tips = new List<string>();
        float brightest = 0f;
        // Samples every 25 frames until the tip object is gone, recording a text only when it
        // differs from the last one recorded. A tip shown for fewer than 25 frames could therefore
        // be missed, and tips.Count counts the changes seen.
        while (Find("IntroText(Clone)") != null)
        {
            if (tips.LastOrDefault() != text.text) tips.Add(text.text);
            brightest = Mathf.Max(brightest, text.material.color.a);
            Frames(25);
        }
        // The first recorded text is whatever showed at the first sample, so the welcome tips are
        // checked from the second entry on.
        Assert.Equal(new[] { "...Welcome...", "This App is under construction", "Check back for frequent updates" }, tips.Skip(1).Take(3));
        Assert.Equal("Have FUN!", tips.Last());
        Assert.Equal(17, tips.Count);
        // The brightest sample must pass alpha 0.95 and the last one read must be nearly
        // transparent, so the tips are shown fading in and out.
        Assert.True(brightest > 0.95f && text.material.color.a < 0.1f);
    }

    [Fact]
    public void J04_MenuButtonTogglesThePauseMenu()
    {
        Play();
        // Collects the avatar tiles once up front, so the later checks follow the same objects as
        // the menu shows and hides them.
        List<GameObject> tiles = Host.SceneObjects().Where(g => g.GetComponent<AvatarSelectionObject>() != null).ToList();
        Press("Menu Button");
        // The open menu slows time to 0.00001 rather than stopping it. Closing it by OnClick or by
        // OpenAvatarMenu brings timeScale back to 1 and deactivates the tiles.
        Assert.Equal(0.00001f, Time.timeScale);
        Assert.True(Drew("menu_map"));
        Assert.All(tiles, t => Assert.True(t.activeSelf));
        Send("Menu", "OnClick");
        Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Drew("menu_map"));
        Assert.All(tiles, t => Assert.False(t.activeSelf));
        Press("Menu Button");
        Assert.All(tiles, t => Assert.True(t.activeSelf));
        Send("Menu", "OpenAvatarMenu");
        Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.All(tiles, t => Assert.False(t.activeSelf));
        UILabel label = Find("SceneLabel").GetComponent<UILabel>();
        Assert.Equal("Whistler1", label.text);
        Assert.Equal(new Color(0.2f, 0.6f, 1f), label.color);
        Assert.Equal(Color.black, Find("MenuLabel").GetComponent<UILabel>().effectColor);
    }

    [Fact]
    public void J05_MapButtonsTeleportAndOpenTheirUrl()
    {
        Play();
        Press("Menu Button");
        // A nonzero velocity is set first so that the teleport's reset to zero can be seen.
        Avatar.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 5);
        Click(960, 560);
        // The map button at (960, 560) puts the avatar 100 units above the Lodge object, lifts the
        // camera past y 9000 and closes the menu.
        Near(Position("Lodge") + Vector3.up * 100, Avatar.transform.position);
        Assert.Equal(Vector3.zero, Avatar.GetComponent<Rigidbody>().velocity);
        Assert.True(Camera.main.transform.position.y > 9000);
        Assert.Equal(1f, Time.timeScale);
        Press("Menu Button");
        Click(1260, 560);
        Assert.True(Printed("OpenURL: https://example.com/trail-map?from='lodge'"));
        // In the web player the same button goes through ExternalEval and window.open with a
        // window name, and the single quotes in the address are escaped with backslashes.
        Host.webPlayer = true;
        Click(1260, 560);
        Assert.True(Printed(@"ExternalEval: window.open('https://example.com/trail-map?from=\'lodge\'','NordeRel')"));
    }

    [Fact]
    public void J06_AvatarTilesReplaceTheAvatarWhenAvailable()
    {
        Play();
        Send("Menu", "OpenAvatarMenu");
        Frames(1);
        // The tile at (1522, 428) belongs to an avatar that is not available, so it draws the
        // notice and the helicopter stays.
        Click(1522, 428);
        Assert.True(Drew("avatar_unavailable"));
        Assert.Equal("Helicopter(Clone)", Avatar.name);
        // The tile at (909, 734) swaps in Sally and closes the avatar menu. Within ten frames it
        // also skips past the Intro to the tips.
        Click(909, 734);
        Assert.Equal("Snowboard (Sally)(Clone)", Avatar.name);
        Assert.False(Drew("menu_avatars"));
        Frames(10);
        Assert.Null(Find("Intro"));
        Assert.NotNull(Find("IntroText(Clone)"));
    }

    [Fact]
    public void J07_VideoPageSetsAReportedResolution()
    {
        // The two reported resolutions become the video page's choices. The first click picks
        // 800×600 and resizes Screen; the second, made on a 1920×1080 screen, picks 1280×1024.
        Host.SetResolutions(new Resolution { width = 800, height = 600 }, new Resolution { width = 1280, height = 1024 });
        Play();
        Press("Menu Button");
        MenuPage(global::MenuPage.Video);
        Assert.True(Drew("menu_video"));
        Click(850, 355);
        Assert.True(Printed("SetResolution: 800x600"));
        Assert.Equal(800, Screen.width);
        Assert.Equal(1f, Time.timeScale);
        Host.SetScreen(1920, 1080);
        Press("Menu Button");
        MenuPage(global::MenuPage.Video);
        Click(1420, 295);
        Assert.True(Printed("SetResolution: 1280x1024"));
    }

    [Fact]
    public void J08_LinksPageOpensALink()
    {
        Play();
        Press("Menu Button");
        MenuPage(global::MenuPage.Links);
        // The links sit 80 pixels apart in y, and the first click must open only its own address.
        Click(1082, 315);
        Assert.True(Printed("OpenURL: https://example.com/resort"));
        Assert.False(Printed("snow-report"));
        Click(1082, 395);
        Assert.True(Printed("OpenURL: https://example.com/snow-report"));
    }

    [Fact]
    public void J09_GalleryGrowsStepsAndHides()
    {
        Play();
        // Opening the gallery by message makes the first image grow centred on x 960, with no next
        // button. Twenty-one frames in, it fills Rect(0, 275, 1920, 600).
        Send("Menu", "ToggleSacredGeometryMenu");
        Frames(6);
        Rect growing = Drawn("sacred_geometry_1").rect;
        Assert.True(growing.width > 0 && growing.width < 1920);
        Near(960, growing.center.x);
        Assert.False(Drew("gallery_next"));
        Frames(15);
        Assert.Equal(new Rect(0, 275, 1920, 600), Drawn("sacred_geometry_1").rect);
        // Each click costs two frames. Three clicks on next end on image 3, and three on the
        // previous button return to image 1.
        for (int i = 0; i < 3; i++) Click(1412, 912);
        Assert.True(Drew("sacred_geometry_3"));
        for (int i = 0; i < 3; i++) Click(887, 912);
        Assert.True(Drew("sacred_geometry_1"));
        // A second toggle hides the gallery within 20 frames. Opened from the menu page, it
        // reaches full size in 13 frames and shows the next button.
        Send("Menu", "ToggleSacredGeometryMenu");
        Frames(20);
        Assert.False(Drew("sacred_geometry_1"));
        Press("Menu Button");
        MenuPage(global::MenuPage.SacredGeometry);
        Frames(13);
        Assert.Equal(new Rect(0, 275, 1920, 600), Drawn("sacred_geometry_1").rect);
        Assert.True(Drew("gallery_next"));
    }

    [Fact]
    public void J10_FlyDropInBackAndQuit()
    {
        Play();
        // Appends the first three avatars again, so the selection list holds each of them twice.
        selection.Instance.avatars.AddRange(selection.Instance.avatars.Take(3));
        Vector3 heli = Avatar.transform.position;
        Avatar.transform.rotation = Quaternion.Euler(0, 40, 0);
        Press("Menu Button");
        // Holding the button at page value 2 swaps in Jake 1 unit below where the helicopter was,
        // keeping its 40° yaw. Releasing the button closes the menu.
        MouseDown(325, 320);
        Assert.Equal("Snowboard (Jake)(Clone)", Avatar.name);
        Near(heli + new Vector3(0, -1, 0), Avatar.transform.position);
        Near(new Vector3(0, 40, 0), Avatar.transform.eulerAngles);
        MouseUp();
        Assert.Equal(1f, Time.timeScale);
        // The helicopter left behind is still there after 140 frames and gone 20 frames later.
        Frames(140);
        Assert.NotNull(Find("Helicopter(Clone)"));
        Frames(20);
        Assert.Null(Find("Helicopter(Clone)"));
        Press("Menu Button");
        // The Fly page makes the aircraft the avatar again, and Back closes the map without
        // choosing anything. Quit logs a Quit line, with time running at 1.
        MenuPage(global::MenuPage.Fly);
        Assert.Equal("Player_Aircraft", Avatar.tag);
        Press("Menu Button");
        MenuPage(global::MenuPage.Back);
        Assert.False(Drew("menu_map"));
        Press("Menu Button");
        MenuPage(global::MenuPage.Quit);
        Assert.True(Printed("Quit:"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J11_KeysAndNamesSwapTheAvatar()
    {
        Play();
        // CameraStart (0, 65, -100) minus 5 in y gives the expected start (0, 60, -100).
        Near(CameraStart - Vector3.up * 5, Avatar.transform.position);
        // A bare crashText object is made so that the switch to Jake can be seen removing it.
        new GameObject("crashText");
        Press("5");
        Assert.Equal("Snowboard (Jake)(Clone)", Avatar.name);
        Near(Position("JakeStart"), Avatar.transform.position, 1f);
        Assert.Null(Find("crashText"));
        Assert.True(Camera.main.transform.position.y > 9000);
        Press("2");
        Assert.Equal("Bobsled(Clone)", Avatar.name);
        Near(Position("BobsledStart"), Avatar.transform.position, 0.6f);
        Frames(10);
        Vector3 camera = Camera.main.transform.position;
        Press("1");
        // Key 1 brings the helicopter back to where the camera stood, within 0.01, and the camera
        // drops below y 1000.
        Near(camera, Avatar.transform.position, 0.01f);
        Assert.True(Camera.main.transform.position.y < 1000);
        // Naming Luge by message swaps the avatar on the next frame. switchButtons hides the
        // on-screen controls at once, and a frame later the Timer is no longer drawn.
        Send("AvatarSelection", "OnSelectionChange", "Luge");
        Frames(1);
        Assert.Equal("Luge(Clone)", Avatar.name);
        Send("AvatarSelection", "switchButtons");
        Assert.False(Avatar.GetComponent<GUIController>().showControls);
        Frames(1);
        Assert.False(Drew("Timer"));
    }

    [Fact]
    public void J12_CameraFollowsZoomsAndLooksAround()
    {
        Play(30);
        CameraController camera = CameraController.Instance;
        Vector3 heli = Avatar.transform.position, at = camera.transform.position;
        Assert.Equal(CameraPreset.Aircraft, camera.curPreset);
        // After 30 frames the aircraft preset keeps the camera 23 units from the helicopter on the
        // ground plane, behind it in z and about 5 above. A dot product over 0.99 keeps the view
        // within about 8.1° of it.
        Near(23, new Vector2(at.x - heli.x, at.z - heli.z).magnitude, 0.05f);
        Assert.True(at.z < heli.z);
        Near(heli.y + 5, at.y, 0.5f);
        Assert.True(Vector3.Dot(camera.transform.forward, (heli - at).normalized) > 0.99f);
        Host.SetAxis("Mouse ScrollWheel", -1);
        Frames(30);
        // Thirty frames of scrolling down raise the wanted distance to 40, and thirty of scrolling
        // up bring it to 20. Jake's preset fixes both distances at 7.
        Near(40, camera.desiredDistance);
        Host.SetAxis("Mouse ScrollWheel", 0);
        Press("5");
        Frames(5);
        Assert.Equal((7f, 7f), (camera.curDistance, camera.desiredDistance));
        Press("1");
        Host.SetAxis("Mouse ScrollWheel", 1);
        Frames(30);
        Near(20, camera.desiredDistance);
        Host.SetAxis("Mouse ScrollWheel", 0);
        Host.SetAxis("mouse_horizontal", 1);
        Frames(10);
        // Horizontal mouse input is ignored until the right button is held; then ten frames move
        // mouseX to 50.
        Assert.Equal(0f, Field<float>(camera, "mouseX"));
        Host.SetMouseButton(1, true);
        Frames(10);
        Near(50, Field<float>(camera, "mouseX"));
    }

    [Fact]
    public void J13_HelicopterFliesOnThrottleAltitudeAndSteering()
    {
        Play();
        rotate rotor = Find("main_Rotor").GetComponent<rotate>();
        // The main rotor idles at 720. With every flight axis at 1 for 100 frames, the helicopter
        // climbs, moves forward and to its right, turns past 10° and spins the rotor above 740.
        Near(720, rotor.rotateSpeedY);
        foreach (string axis in new[] { "Vertical", "Vertical_chopper", "Horizontal_chopper", "Altitude" }) Host.SetAxis(axis, 1);
        Frames(100);
        Vector3 velocity = Avatar.GetComponent<Rigidbody>().velocity;
        Assert.True(velocity.y > 0 && Vector3.Dot(velocity, Avatar.transform.forward) > 0 && Vector3.Dot(velocity, Avatar.transform.right) > 0);
        Assert.True(Avatar.transform.eulerAngles.y > 10);
        Assert.True(rotor.rotateSpeedY > 740);
        Find("Helicopter").GetComponent<helicopter>().throttleSpeed = 100;
        Frames(30);
        // At throttleSpeed 100 the rotor settles at 720 × (0.4² × 5 + 1) = 720 × 1.8 = 1296.
        Near(720 * (0.4f * 0.4f * 5 + 1), rotor.rotateSpeedY, 0.1f);
        Transform body = Find("Helicopter").transform;
        // DeltaAngle maps the body's angles into -180..180, so z below -5 and x above 2 show the
        // body tilted on both axes while steering.
        Assert.True(Mathf.DeltaAngle(0, body.eulerAngles.z) < -5 && Mathf.DeltaAngle(0, body.eulerAngles.x) > 2);
    }

    [Fact]
    public void J14_HelicopterCrashesIntoTheTower()
    {
        Play();
        GameObject heli = Avatar;
        // Adding the body to bodyParts makes it one of the pieces checked below as torn loose.
        heli.GetComponent<helicopterCollision>().bodyParts.Add(Find("Helicopter"));
        // Placed at (0, 60, 40) and flying +z at 15, the helicopter is expected to strike within
        // 30 frames and log that speed.
        heli.transform.position = new Vector3(0, 60, 40);
        heli.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 15);
        Frames(30);
        Assert.True(Printed("collision speed: 15"));
        // The crash removes the flight and collision scripts and turns gravity on. It frees each
        // listed part with its own rigidbody and solid box collider, spawns an explosion, parents
        // fire to the wreck and sets the crash text.
        Assert.Null(heli.GetComponentInChildren<helicopter>());
        Assert.Null(heli.GetComponent<helicopterCollision>());
        Assert.True(heli.GetComponent<Rigidbody>().useGravity);
        foreach (string part in new[] { "main_Rotor", "tail_Rotor", "Skids", "Helicopter" })
        {
            GameObject loose = Find(part);
            Assert.Null(loose.transform.parent);
            Assert.NotNull(loose.GetComponent<Rigidbody>());
            Assert.False(loose.GetComponent<BoxCollider>().isTrigger);
            Assert.Null(loose.GetComponent<rotate>());
        }
        Assert.NotNull(Find("Explosion(Clone)"));
        Assert.Equal(heli.transform, Find("Fire(Clone)").transform.parent);
        Assert.StartsWith("Bummer", Find("crashText").GetComponent<GUIText>().text);
    }

    [Fact]
    public void J15_BobsledRunsTimesAndCrashes()
    {
        Play();
        Press("2");
        GameObject sled = Avatar;
        bobsled run = sled.GetComponent<bobsled>();
        Rigidbody body = sled.GetComponent<Rigidbody>();
        Host.SetAxis("Vertical_chopper", 1);
        Host.SetAxis("Horizontal_chopper", -1);
        Frames(20);
        // After 20 frames at full throttle, the front wheel's torque is 600 / 1.45 × 2.5 ≈ 1034.5,
        // and full left input steers to -25°.
        Near(600f / 1.45f * 2.5f, run.FrontRightWheel.motorTorque);
        Near(-25, run.FrontLeftWheel.steerAngle);
        float speed = body.velocity.magnitude;
        Frames(1);
        // Drag follows the speed of the frame before: a speed of 7 there would give a drag of 0.2.
        Near(speed / 35, body.drag, 0.001f);
        Assert.Equal("00:00.42", run.currentTimeText);
        Host.SetAxis("Horizontal_chopper", 0);
        // The on-screen button at (76, 913) steers right to 25°.
        MouseDown(76, 913);
        Frames(1);
        Near(25, run.FrontLeftWheel.steerAngle);
        MouseUp();
        // Put at (-100, 5.5, 50) and driven at 55 in z, the sled crashes within five frames. Rider
        // 1 falls off as a free rigidbody, and the crash text starts with Ouchhhh.
        sled.transform.position = new Vector3(-100, 5.5f, 50);
        body.velocity = new Vector3(0, 0, 55);
        Frames(5);
        GameObject rider = Find("Rider 1");
        Assert.Null(rider.transform.parent);
        Assert.False(rider.GetComponent<Rigidbody>().isKinematic);
        Assert.StartsWith("Ouchhhh", Find("crashText").GetComponent<GUIText>().text);
        // Leaving the sled for Jake removes both riders.
        Press("5");
        Assert.Null(Find("Rider 1"));
        Assert.Null(Find("Rider 2"));
    }

    [Fact]
    public void J16_JakeRidesBrakesJumpsAndChangesStance()
    {
        Play();
        Press("5");
        Frames(10);
        GameObject jake = Avatar;
        Rigidbody body = jake.GetComponent<Rigidbody>();
        Animator riding = Find("Riding").GetComponent<Animator>();
        // While Jake rides, gravity is (0, -150, 0); key 1 puts back -9.81.
        Assert.Equal(new Vector3(0, -150, 0), Physics.gravity);
        Host.SetAxis("Vertical", 1);
        Frames(100);
        // Forward input for 100 frames settles the speed near 5 and sets the animator's Vertical
        // to 1.
        Near(5, body.velocity.magnitude, 0.15f);
        Assert.Equal(1f, riding.GetFloat("Vertical"));
        // The first jump lifts Jake above 5.3 with upward velocity, and a second press in the air
        // sets doTrick.
        Press("Jump");
        Assert.True(body.velocity.y > 0 && jake.transform.position.y > 5.3f);
        Press("Jump");
        Assert.True(riding.GetBool("doTrick"));
        Frames(30);
        Host.SetAxis("Horizontal", 1);
        Frames(10);
        // Ten frames of full right turn give a yaw of exactly 25° here.
        Near(25, jake.transform.eulerAngles.y, 0.01f);
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", -1);
        Frames(40);
        // Backward input brakes Jake to a standstill and freezes the body completely; Change
        // Stance then swaps the Riding object for Walking.
        Assert.True(jake.GetComponent<CharController>().isBraking);
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
        Host.SetAxis("Vertical", 0);
        Frames(10);
        Press("Change Stance");
        Assert.True(Find("Walking").activeSelf);
        Assert.False(Find("Riding").activeSelf);
        Press("1");
        Near(new Vector3(0, -9.81f, 0), Physics.gravity);
    }

    [Fact]
    public void J17_SallyWalksRunsAndBoards()
    {
        Play();
        Press("6");
        GameObject sally = Avatar;
        SnowboardMovement movement = sally.GetComponent<SnowboardMovement>();
        Animation animation = sally.GetComponent<Animation>();
        float z = sally.transform.position.z;
        Host.SetAxis("Vertical2", 1);
        Frames(50);
        Assert.True(animation.IsPlaying("walk"));
        // Walking covers 2.5 units in 50 frames, 0.05 a frame. With LeftShift held, running covers
        // 6 units, 0.12 a frame.
        Near(2.5f, sally.transform.position.z - z, 0.05f);
        Host.Hold("LeftShift");
        z = sally.transform.position.z;
        Frames(50);
        Assert.True(animation.IsPlaying("run"));
        Near(6, sally.transform.position.z - z, 0.1f);
        Host.Release("LeftShift");
        Host.SetAxis("Vertical2", 0);
        Press("F");
        // F mounts the board under FootLocator and snaps both feet to their locators. With no
        // input she then slides downhill, more than 1 unit forward and lower, with the board
        // animation and snow particles.
        Assert.True(movement.isBoarding);
        Assert.Equal(Find("FootLocator").transform, movement.snowboard.transform.parent);
        Near(Position("LeftFootLocator"), Position("LeftFoot"));
        Near(Position("RightFootLocator"), Position("RightFoot"));
        Vector3 before = sally.transform.position;
        Frames(50);
        Assert.True(sally.transform.position.z > before.z + 1 && sally.transform.position.y < before.y);
        Assert.True(animation.IsPlaying("snowboard"));
        Assert.True(Find("snowParticle").GetComponent<ParticleEmitter>().emit);
        Host.SetAxis("Vertical2", 1);
        Frames(5);
        // Forward input while boarding sets snowboardSpeed to 10.
        Assert.Equal(10f, Field<float>(movement, "snowboardSpeed"));
        Host.SetAxis("Vertical2", 0);
        Frames(5);
        Host.Hold("Space");
        Frames(10);
        // Holding Space for ten frames charges jumpStrength to 5. After release it is spent as a
        // rise and is back to 0 forty frames on; F again returns the board to the hand locator.
        Assert.Equal(5f, Field<float>(movement, "jumpStrength"));
        float y = sally.transform.position.y;
        Host.Release("Space");
        Frames(3);
        Assert.True(sally.transform.position.y > y);
        Frames(40);
        Assert.Equal(0f, Field<float>(movement, "jumpStrength"));
        Press("F");
        Assert.Equal(movement.handLocator, movement.snowboard.transform.parent);
    }

    [Fact]
    public void J18_RiderSlidesWalksAndJumps()
    {
        Play();
        Press("7");
        Frames(60);
        GameObject rider = Avatar;
        snowboardControl control = rider.GetComponent<snowboardControl>();
        // After 60 frames the rider is grounded on a 20° slope in sliding mode, idling. The debug
        // label is matched on the exact text built from angle and speed, so it depends on
        // float.ToString's default format.
        Assert.True(control.grounded);
        Near(20, control.angle, 0.1f);
        Assert.True(Drew("ANGLE : " + control.angle + " : SPEED :" + control.player_speed + "MODE:SLIDING"));
        Assert.True(rider.GetComponent<Animation>().IsPlaying("idle"));
        float y = rider.transform.position.y;
        Press("Jump");
        // The jump raises the rider at once, and IsJumping holds until the landing.
        Assert.True(rider.transform.position.y > y && control.IsJumping());
        AnimationState jump = Field<AnimationState>(rider.GetComponent<snowboardControlAnimation>(), "lastJump");
        jump.time = 0.7f; // past landBounceTime while airborne: the pose is held until the landing
        Frames(1);
        Assert.Equal(0f, jump.speed);
        Frames(60);
        Assert.False(control.IsJumping());
        // Once the landing comes, 60 frames on, the animation speed is back to 1.
        Assert.Equal(1f, jump.speed);
        Press("F");
        // F switches to walking. Moving ahead must stay within about 25.8° of the camera's flat
        // forward (cosine 0.9), walking after 30 frames and running after 90.
        Assert.Equal(snowboardControl.MODE_WALKING, control.SNOWBOARD_MODE);
        Vector3 start = rider.transform.position, ahead = Camera.main.transform.forward;
        Host.SetAxis("Vertical_chopper", 1);
        Frames(30);
        Assert.True(rider.GetComponent<Animation>().IsPlaying("walk"));
        Vector3 moved = rider.transform.position - start;
        Assert.True(Vector3.Dot(new Vector3(moved.x, 0, moved.z).normalized, new Vector3(ahead.x, 0, ahead.z).normalized) > 0.9f);
        Frames(60);
        Assert.True(rider.GetComponent<Animation>().IsPlaying("run"));
    }

    [Fact]
    public void J19_OnScreenControlsAndReadouts()
    {
        Host.SetScreen(960, 540);
        Play();
        GUIController controls = Avatar.GetComponent<GUIController>();
        Assert.True(Drew("60.00 Feet") && Drew("0.00 M/HR"));
        controls.elevation_StartPoint = 10;
        Frames(1);
        // The elevation readout drops by the start point: 60 feet becomes 50 once
        // elevation_StartPoint is 10.
        Assert.True(Drew("50.00 Feet"));
        // On the half-size screen the move pad sits at (12.5, 375) and is 128 pixels square.
        Assert.Equal(new Rect(12.5f, 375, 128, 128), Drawn("controls_move").rect);
        // Holds the on-screen button at (76, 419) for 30 frames, then expects the speed times 3.6
        // with two decimals plus the unit: a speed of 2.5 gives 9.00.
        void Readout(string unit)
        {
            MouseDown(76, 419);
            Frames(30);
            float speed = Avatar.GetComponent<Rigidbody>().velocity.magnitude;
            Assert.True(speed > 0.1f && Drew((speed * 3.6f).ToString("0.00") + unit), speed + unit);
        }
        Readout(" M/HR");
        Assert.Equal(1f, controls.input_Vertical);
        MouseUp();
        // Release eases input_Vertical down by 0.02 a frame, from 1 to 0.98 and then to 0.78 ten
        // frames later. It reaches 0 within 30 more frames.
        Near(0.98f, controls.input_Vertical, 0.0001f);
        Frames(10);
        Near(0.78f, controls.input_Vertical, 0.0001f);
        Frames(30);
        Assert.Equal(0f, controls.input_Vertical);
        Press("5");
        Frames(20);
        // Jake's readout is in KMH, and the bobsled adds a Timer label showing its run time.
        Assert.True(Drew("0.00 KMH"));
        Readout(" KMH");
        MouseUp();
        Press("2");
        Readout(" KMH");
        Assert.True(Drew("Timer") && Drew(Avatar.GetComponent<bobsled>().currentTimeText));
    }

    [Fact]
    public void J20_EscapeShowsAndRemovesTheCredits()
    {
        Play();
        Press("Escape");
        GameObject credits = Find("credits");
        Assert.StartsWith("CREDITS", credits.GetComponent<GUIText>().text);
        float y = credits.transform.position.y;
        Frames(50);
        // The credits rise 0.1 over 50 frames, and a second Escape removes them.
        Near(y + 0.1f, credits.transform.position.y, 0.005f);
        Press("Escape");
        Assert.Null(Find("credits"));
    }

    [Fact]
    public void J21_WebListOpensItsEntries()
    {
        Play();
        // Home logs no address, while the other entries open theirs. In the web player they go
        // through window.open without a window name.
        Send("Norderel_web", "OnSelectionChange", "Home");
        Assert.False(Printed("norderel"));
        Send("Norderel_web", "OnSelectionChange", "About");
        Assert.True(Printed("OpenURL: http://www.norderel.com/About_NordeRel.htm"));
        Host.webPlayer = true;
        Send("Norderel_web", "OnSelectionChange", "Videos");
        Assert.True(Printed("ExternalEval: window.open('http://www.norderel.com/NordeRel_Videos.htm')"));
    }

    [Fact]
    public void J22_StreetViewObjectScalesAndOpensItsUrl()
    {
        Play();
        Avatar.transform.position = new Vector3(0, 60, -75);
        Frames(10);
        // Scale and height follow the avatar's distance to the sign between 10 and 250. At a
        // distance of 130, f is 0.5, giving a scale of 13 and a height of 11.5.
        float f = (Vector3.Distance(Avatar.transform.position, Position("StreetViewSign")) - 10) / 240;
        Near(Vector3.one * Mathf.Lerp(1, 25, f), Find("StreetViewSign").transform.localScale);
        Near(Mathf.Lerp(5.5f, 17.5f, f), Position("StreetViewSign").y);
        // Flying +z at 10 for 40 frames is expected to open the street view address.
        Avatar.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        Frames(40);
        Assert.True(Printed("OpenURL: https://example.com/street-view/lodge"));
    }

    [Fact]
    public void J23_TreesArePlacedOnTheTerrain()
    {
        Play(100);
        TerrainTreeData data = Find("TreeManager").GetComponent<TreeManager>().terrainData[0];
        List<TreeInstance> placed = data.treeChunks.SelectMany(c => c.spawnedTrees).ToList();
        Assert.NotEmpty(placed);
        // After 100 frames every placed tree stands at y 5.1, within ±1000 in x and z. The first
        // tree's grandparent is the terrain, and the debug labels report the count and 60
        // available.
        Assert.All(placed, t => Near(5.1f, t.treeObject.transform.position.y));
        Assert.All(placed, t => Assert.True(Mathf.Abs(t.treeObject.transform.position.x) <= 1000 && Mathf.Abs(t.treeObject.transform.position.z) <= 1000));
        Assert.Equal(data.terrain.transform, placed[0].treeObject.transform.parent.parent);
        Assert.True(Drew("Total Spawned Trees: " + placed.Count));
        Assert.True(Drew("Total Available Trees: 60"));
    }

    [Fact]
    public void J24_FishWanderAndCloudsFollowGod()
    {
        Play(1);
        Vector3 start = Position("Fish");
        Frames(100);
        Vector3 now = Position("Fish");
        // Over 100 frames the fish moves but keeps its height and stays within 5.01 of the start
        // on the ground plane.
        Assert.True(now != start);
        Assert.Equal(start.y, now.y);
        Assert.True(new Vector2(now.x - start.x, now.z - start.z).magnitude <= 5.01f);
        FishMovements fish = Find("Fish").GetComponent<FishMovements>();
        // A collider, a gravity-free rigidbody and a rock 0.5 units to the fish's +x side force a
        // collision within two frames. The collision is logged and sets rndShift 5 units to the
        // other side of the start.
        fish.gameObject.AddComponent<BoxCollider>();
        fish.gameObject.AddComponent<Rigidbody>().useGravity = false;
        new GameObject("Rock").AddComponent<BoxCollider>().transform.position = now + new Vector3(0.5f, 0, 0);
        Frames(2);
        Assert.True(Printed("Collision"));
        Near(start + new Vector3(-5, 0, 0), fish.rndShift, 0.1f);
        // With the avatar moved away, the clouds end up over the camera's x and z at height 300.
        Avatar.transform.position = new Vector3(400, 60, 250);
        Frames(100);
        Vector3 camera = Camera.main.transform.position;
        Near(new Vector3(camera.x, 300, camera.z), Position("Clouds"), 0.1f);
    }
}
