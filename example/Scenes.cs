// Builds the game's two scenes in code, as the engine would load them from scene files, with the
// names, tags, layers and references each script looks up. Art is blank placeholders: textures
// with names and sizes only. The tests load the same scenes through Register.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Register must run before the first Host.LoadScene, as Program.Main does, since it names the
/// Player layer and hands Host one builder per scene name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Index into Host.layerNames; every avatar prefab, and through Child each of its parts, is put
    /// on this layer, and Register names it "Player" so LayerMask.NameToLayer("Player") can find 8.
    /// </summary>
    public const int PlayerLayer = 8;

    // The project's layer table, the display the game runs on, and the two scenes.
    public static void Register()
    {
        Host.layerNames[PlayerLayer] = "Player";
        // Three display sizes, smallest first, given to Host.SetResolutions.
        Host.SetResolutions(new Resolution { width = 800, height = 600 }, new Resolution { width = 1024, height = 768 },
                            new Resolution { width = 1920, height = 1080 });
        Host.RegisterScene("Launch", () => new GameObject("Launch").AddComponent<Launch>());
        Host.RegisterScene("Whistler1", BuildWhistler1);
    }

    /// <summary>
    /// With no parent, position and localScale are world values, so the scale here sets the
    /// object's size directly.
    /// </summary>
    static GameObject Place(string name, Vector3 position, Vector3 scale)
    {
        var g = new GameObject(name);
        g.transform.position = position;
        g.transform.localScale = scale;
        return g;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the local placement, so localPosition is
    /// relative to the parent; the layer is copied once, so a child made before its parent's layer
    /// changes keeps the old one.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = localPosition;
        g.layer = parent.layer;
        return g;
    }

    /// <summary>
    /// Tag and layer are set on the object Host.MakePrefab returns, which is the one the caller
    /// keeps and configures.
    /// </summary>
    static GameObject Prefab(string name, string tag, int layer)
    {
        GameObject g = Host.MakePrefab(new GameObject(name));
        g.tag = tag;
        g.layer = layer;
        return g;
    }

    /// <summary>
    /// Placeholder art: only the name and size matter, 256 by 256 unless given.
    /// </summary>
    static Texture2D Texture(string name, int width = 256, int height = 256)
    {
        return new Texture2D(width, height) { name = name };
    }

    static void BuildWhistler1()
    {
        // Ground and scenery, on the Default layer: the ground's top is at y = 5.
        GameObject terrain = Place("Whistler.3ds", Vector3.zero, new Vector3(2000, 10, 2000));
        terrain.tag = "Terrain";
        terrain.AddComponent<MeshRenderer>();
        // A box 2 units thick centred at y 15, tilted 20 degrees about X so its top slopes along
        // Z.
        GameObject slope = Place("Slope", new Vector3(100, 15, 0), new Vector3(40, 2, 80));
        slope.transform.rotation = Quaternion.Euler(20, 0, 0);
        slope.AddComponent<BoxCollider>();
        // With unit boxes scaled, the tower spans y 5 to 75, standing on the ground, and the wall
        // spans y -5 to 15, half sunk into it.
        Place("Tower", new Vector3(0, 40, 60), new Vector3(20, 70, 20)).AddComponent<BoxCollider>();
        Place("Wall", new Vector3(-100, 5, 60), new Vector3(40, 20, 10)).AddComponent<BoxCollider>();

        GameObject camera = Place("Main Camera", new Vector3(0, 65, -100), Vector3.one);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>().overridePresets = false;

        // avatars and customPosition are parallel lists: entry i of customPosition is the start of
        // avatar i, the helicopter's entry is null, and the three sleds share BobsledStart.
        var avatars = new GameObject("AvatarSelection").AddComponent<selection>();
        avatars.startup_HelicopterHeightModifier = 5;
        avatars.avatars = new List<GameObject> { Helicopter(), Bobsled("Bobsled", 2), Bobsled("Skeleton", 1), Bobsled("Luge", 1), Jake(), Sally(), Rider() };
        GameObject bobsledStart = Place("BobsledStart", new Vector3(-100, 6, -100), Vector3.one);
        avatars.bobsled_Location = bobsledStart.transform;
        // The bobsled and Jake starts sit one unit above the ground's top at y 5; Sally's and the
        // rider's are at y 28.5, within the slope's x range of 80 to 120.
        avatars.customPosition = new List<GameObject> { null, bobsledStart, bobsledStart, bobsledStart,
            Place("JakeStart", new Vector3(60, 6, 0), Vector3.one), Place("SallyStart", new Vector3(100, 28.5f, -30), Vector3.one),
            Place("RiderStart", new Vector3(110, 28.5f, -30), Vector3.one) };

        // The menu gets the same list, so its avatar tiles follow this order.
        BuildMenu(avatars.avatars);

        var trees = new GameObject("TreeManager").AddComponent<TreeManager>();
        trees.treeMaps = new[] { TreeMap("Whistler_treemap", 32) };
        // Trees are prefabs on layer 0 tagged "Tree", 8 units tall after scaling.
        GameObject pine = Prefab("Pine", "Tree", 0);
        pine.transform.localScale = new Vector3(2, 8, 2);
        pine.AddComponent<MeshRenderer>();
        trees.treePrefabs = new[] { pine };
        trees.chunkSizeSq = 4;
        trees.treeSpawnCount = 60;
        trees.treeMaxPosVariation = 2;

        GameObject sign = Place("StreetViewSign", new Vector3(20, 5.5f, -60), Vector3.one);
        sign.AddComponent<MeshRenderer>();
        // The street view object, floating at y 60, is given the sign standing on the ground at y
        // 5.5 as its scalableObject.
        var streetView = Place("StreetView", new Vector3(0, 60, -60), new Vector3(10, 10, 10)).AddComponent<StreetViewObject>();
        streetView.scalableObject = sign;
        streetView.streetViewURL = "https://example.com/street-view/lodge";

        GameObject introText = Prefab("IntroText", "Untagged", 0);
        // displayIntro and the GUIText it writes to sit on the same prefab.
        introText.AddComponent<displayIntro>()._guiText = introText.AddComponent<GUIText>();
        var intro = new GameObject("Intro").AddComponent<FensabexMagicIntro>();
        intro.fadeMovieTex = new GameObject("MovieOverlay");
        // Both overlays start fully opaque: white over the movie and dark blue over the
        // background.
        intro.fadeMovieTex.AddComponent<MeshRenderer>().material.color = Color.white;
        intro.fadeBGTex = new GameObject("BackgroundOverlay");
        intro.fadeBGTex.AddComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.2f, 1f);
        intro.displayIntroText = introText;

        new GameObject("Info_web").AddComponent<Info_web>();
        new GameObject("Maps_web").AddComponent<Maps_web>();
        new GameObject("Norderel_web").AddComponent<Norderel_web>();
        new GameObject("Sponsors_web").AddComponent<Sponsors_web>();
        new GameObject("Whistler_web").AddComponent<Whistler_web>();

        Place("Fish", new Vector3(-50, 6, -50), Vector3.one).AddComponent<FishMovements>().maxDist = 5;
        // God is a child at the camera's own position and takes the camera's layer, 0.
        Child(camera, "God", Vector3.zero);
        Place("Clouds", new Vector3(0, 300, 0), Vector3.one).AddComponent<SurroundClouds>();
    }

    // White with dark squares where trees belong.
    static Texture2D TreeMap(string name, int size)
    {
        var map = new Texture2D(size, size, TextureFormat.RGB24, false) { name = name };
        // A pixel is black when x mod 4 and y mod 4 are both below 2, so 2 by 2 black squares
        // repeat every 4 pixels: (0,0) and (1,1) are black, (2,0) is white; a 32 by 32 map holds
        // 64 squares, a quarter of its pixels.
        for (int x = 0; x < size; x++)
            for (int y = 0; y < size; y++)
                map.SetPixel(x, y, x % 4 < 2 && y % 4 < 2 ? Color.black : Color.white);
        return map;
    }

    static void BuildMenu(List<GameObject> avatars)
    {
        var menu = new GameObject("Menu").AddComponent<Menu>();
        menu.menuTexture_Map = Texture("menu_map", 1620, 850);
        menu.menuTexture_Avatars = Texture("menu_avatars", 1620, 850);
        menu.menuTexture_Video = Texture("menu_video", 1620, 850);
        menu.menuTexture_Audio = Texture("menu_audio", 1620, 850);
        menu.menuTexture_Save = Texture("menu_save", 1620, 850);
        menu.menuTexture_Load = Texture("menu_load", 1620, 850);
        menu.menuTexture_Keys = Texture("menu_keys", 1620, 850);
        menu.menuTexture_Links = Texture("menu_links", 1620, 850);
        menu.menuTexture_Help = Texture("menu_help", 1620, 850);
        menu.menuTexture_SacredGeometry = Texture("menu_sacred_geometry", 1620, 850);
        menu.menuTexture_ErrorPopup = Texture("video_error_popup", 425, 200);
        menu.avatarUnavailableOverlay = Texture("avatar_unavailable");
        menu.sacredGeometry_BackButton = Texture("gallery_previous", 225, 75);
        menu.sacredGeometry_ForwardButton = Texture("gallery_next", 225, 75);
        menu.sacredGeometryImages = new[] { Texture("sacred_geometry_1", 1920, 600), Texture("sacred_geometry_2", 1920, 600), Texture("sacred_geometry_3", 1920, 600) };
        // One button per MenuPage in value order, 14 in all, including Fly, DropIn, Back and Quit;
        // each is named after its page, with textures such as "button_Map" and "button_Map_hover".
        menu.menuButtons = ((MenuPage[])Enum.GetValues(typeof(MenuPage))).Select(page => new MenuButton
        {
            name = page.ToString(), buttonType = MenuButtonType.MenuSelection, menuSelection = page,
            icon_Normal = Texture("button_" + page, 250, 60), icon_Hover = Texture("button_" + page + "_hover", 250, 60)
        }).ToArray();
        // One map button of each non-menu kind: a scene change with label colours and no icon, a
        // teleport to the Lodge object placed here, and a URL.
        menu.mapButtons = new[]
        {
            new MenuButton { name = "Whistler1", buttonType = MenuButtonType.Scene, scene = "Whistler1",
                             scene_LabelColor = new Color(0.2f, 0.6f, 1f), scene_LabelEffectColor = Color.black },
            new MenuButton { name = "Lodge", buttonType = MenuButtonType.Teleport, location = Place("Lodge", new Vector3(300, 6, 300), Vector3.one).transform,
                             position = new Rect(900, 500, 120, 120), icon_Normal = Texture("map_lodge", 120, 120), icon_Hover = Texture("map_lodge_hover", 120, 120) },
            new MenuButton { name = "Trail map", buttonType = MenuButtonType.URL, url = "https://example.com/trail-map?from='lodge'",
                             position = new Rect(1200, 500, 120, 120), icon_Normal = Texture("map_trails", 120, 120), icon_Hover = Texture("map_trails_hover", 120, 120) }
        };
        menu.linkButtons = new[]
        {
            new MenuButton { name = "Resort", buttonType = MenuButtonType.URL, url = "https://example.com/resort", position = new Rect(0, 0, 600, 80),
                             icon_Normal = Texture("link_resort", 600, 80), icon_Hover = Texture("link_resort_hover", 600, 80) },
            new MenuButton { name = "Snow report", buttonType = MenuButtonType.URL, url = "https://example.com/snow-report", position = new Rect(0, 0, 600, 80),
                             icon_Normal = Texture("link_snow", 600, 80), icon_Hover = Texture("link_snow_hover", 600, 80) }
        };
        menu.avatarSelection = avatars.Select(avatar =>
        {
            var tile = new GameObject("AvatarTile " + avatar.name).AddComponent<AvatarSelectionObject>();
            tile.avatar = avatar;
            tile.renderTexture = Texture("tile_" + avatar.name);
            // Every tile is available except the Luge's, matched by the avatar's name.
            tile.isAvailable = avatar.name != "Luge";
            return tile;
        }).ToArray();
        menu.sceneLabel = new GameObject("SceneLabel").AddComponent<UILabel>();
        menu.otherSceneLabels = new[] { new GameObject("MapLabel").AddComponent<UILabel>(), new GameObject("MenuLabel").AddComponent<UILabel>() };

        var splash = new GameObject("Splash").AddComponent<SplashScreen>();
        splash.splashScreen = Texture("splash", 1920, 1080);
        splash.progressBar = Texture("progress_bar", 545, 12);
        splash.progressBar_Overlay = Texture("progress_bar_overlay", 545, 12);
    }

    static void Controls(GameObject avatar, AvatarType type)
    {
        // Every avatar gets a GUIController, and its avatarType picks which controls it draws.
        var controls = avatar.AddComponent<GUIController>();
        controls.avatarType = type;
        controls.texture_Movements = Texture("controls_move");
        controls.texture_Elevate = Texture("controls_elevate");
        controls.texture_Throttle = Texture("controls_throttle");
    }

    static GameObject Helicopter()
    {
        // The root carries the physics, controls and crash handling; a child also named Helicopter
        // carries the helicopter script and sound, with the rotors under it.
        GameObject heli = Prefab("Helicopter", "Player_Aircraft", PlayerLayer);
        heli.AddComponent<Rigidbody>().useGravity = false;
        heli.AddComponent<BoxCollider>().size = new Vector3(3, 3, 8);
        Controls(heli, AvatarType.Aircraft);
        GameObject body = Child(heli, "Helicopter", Vector3.zero);
        body.AddComponent<helicopter>();
        // Every avatar's AudioSource starts silent.
        body.AddComponent<AudioSource>().volume = 0f;
        GameObject mainRotor = Child(body, "main_Rotor", new Vector3(0, 1.5f, 0));
        var spin = mainRotor.AddComponent<rotate>();
        // 720 and 1440 degrees a second are two and four turns, so the tail rotor is set to spin
        // twice as fast as the main rotor.
        spin.setSpeedY = 720;
        spin.rotateMultiplier = 5;
        GameObject tailRotor = Child(body, "tail_Rotor", new Vector3(0.3f, 1, -4));
        spin = tailRotor.AddComponent<rotate>();
        spin.setSpeedX = 1440;
        spin.rotateMultiplier = 5;
        var crash = heli.AddComponent<helicopterCollision>();
        crash.bodyParts = new List<GameObject> { mainRotor, tailRotor, Child(body, "Skids", new Vector3(0, -1.5f, 0)) };
        crash.explosionFX = Prefab("Explosion", "Untagged", 0);
        crash.explosionFX.AddComponent<ParticleEmitter>();
        crash.fireFX = Prefab("Fire", "Untagged", 0);
        crash.fireFX.AddComponent<ParticleEmitter>();
        return heli;
    }

    static GameObject Bobsled(string name, int riders)
    {
        // Bobsled, Skeleton and Luge share this build and differ only in name and rider count (2,
        // 1, 1).
        GameObject sled = Prefab(name, "Player_Bobsled", PlayerLayer);
        sled.AddComponent<Rigidbody>().mass = 30;
        sled.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1, 4);
        sled.AddComponent<AudioSource>().volume = 0f;
        Controls(sled, AvatarType.Bobsled);
        var run = sled.AddComponent<bobsled>();
        GameObject left = Child(sled, "FrontLeftWheel", new Vector3(-0.6f, -0.5f, 1.5f));
        run.FrontLeftWheel = left.AddComponent<WheelCollider>();
        left.AddComponent<wheelParticles>();
        GameObject right = Child(sled, "FrontRightWheel", new Vector3(0.6f, -0.5f, 1.5f));
        run.FrontRightWheel = right.AddComponent<WheelCollider>();
        right.AddComponent<wheelParticles>();
        for (int i = 0; i < riders; i++)
        {
            // Riders line up along the sled: z 0.8 for the first and -0.4 for the second, 1.2
            // apart.
            GameObject rider = Child(sled, "Rider " + (i + 1), new Vector3(0, 0.8f, 0.8f - 1.2f * i));
            rider.AddComponent<Rigidbody>();
            rider.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.2f, 0.6f);
            rider.AddComponent<ragdoll>();
        }
        return sled;
    }

    // Stands in for the riders' animator controller: moving forward or at speed is
    // "ForwardMovement", otherwise "Idle".
    static string MovementState(Animator animator)
    {
        // Both thresholds are strict: Vertical 0 with Speed 0.6 gives ForwardMovement, Speed 0.5
        // gives Idle; unset parameters read as 0 in the host's Animator, so a new one starts Idle.
        return animator.GetFloat("Vertical") > 0f || animator.GetFloat("Speed") > 0.5f ? "Base Layer.ForwardMovement" : "Base Layer.Idle";
    }

    static GameObject Jake()
    {
        GameObject jake = Prefab("Snowboard (Jake)", "Player_Skier", PlayerLayer);
        jake.AddComponent<Rigidbody>();
        jake.AddComponent<AudioSource>().volume = 0f;
        // The capsule spans y 0 to 1.8 from the avatar's origin, its base at the feet.
        var capsule = jake.AddComponent<CapsuleCollider>();
        capsule.radius = 0.4f;
        capsule.height = 1.8f;
        capsule.center = new Vector3(0, 0.9f, 0);
        Controls(jake, AvatarType.Skier);
        var rider = jake.AddComponent<CharController>();
        GameObject riding = Child(jake, "Riding", Vector3.zero);
        // Both body models share the state function; Walking starts inactive, and the avatars
        // array lists Riding first.
        riding.AddComponent<Animator>().stateMachine = MovementState;
        GameObject walking = Child(jake, "Walking", Vector3.zero);
        walking.AddComponent<Animator>().stateMachine = MovementState;
        walking.SetActive(false);
        rider.avatars = new[] { riding.transform, walking.transform };
        // The board's end points sit 0.6 ahead of and behind the origin.
        rider.snowboard_FrontPoint = Child(jake, "BoardFront", new Vector3(0, 0, 0.6f)).transform;
        rider.snowboard_RearPoint = Child(jake, "BoardRear", new Vector3(0, 0, -0.6f)).transform;
        return jake;
    }

    static GameObject Sally()
    {
        GameObject sally = Prefab("Snowboard (Sally)", "Player_Skier", PlayerLayer);
        // Kinematic, so physics forces don't move her.
        sally.AddComponent<Rigidbody>().isKinematic = true;
        sally.AddComponent<AudioSource>().volume = 0f;
        Controls(sally, AvatarType.Skier);
        sally.AddComponent<Animation>();
        // Hips sit at y 1.2 (skeleton 0.3 plus pelvis 0.9) and the feet 0.85 below, at 0.35, while
        // FootLocator is at 0.05; the skeleton is also shifted -0.1 in x and 0.25 in z.
        GameObject skeleton = Child(sally, "Skeleton", new Vector3(-0.1f, 0.3f, 0.25f));
        GameObject pelvis = Child(skeleton, "Pelvis", new Vector3(0, 0.9f, 0));
        GameObject leftHip = Child(pelvis, "LeftHip", new Vector3(-0.15f, 0, 0));
        GameObject rightHip = Child(pelvis, "RightHip", new Vector3(0.15f, 0, 0));
        GameObject hand = Child(pelvis, "HandLocator", new Vector3(0.4f, 0.2f, 0));
        GameObject foot = Child(sally, "FootLocator", new Vector3(0, 0.05f, 0));
        // The board hangs under HandLocator, turned 45 and 145 degrees, with its foot locators
        // 0.25 to each side of its centre.
        GameObject board = Child(hand, "SallyBoard", new Vector3(0, 0.025f, 0));
        board.transform.localRotation = Quaternion.Euler(45, 145, 0);
        var feet = board.AddComponent<snowboardFeetSettings>();
        feet.leftHip = leftHip.transform;
        feet.rightHip = rightHip.transform;
        feet.leftFoot = Child(leftHip, "LeftFoot", new Vector3(0, -0.85f, 0)).transform;
        feet.rightFoot = Child(rightHip, "RightFoot", new Vector3(0, -0.85f, 0)).transform;
        feet.leftFootLocator = Child(board, "LeftFootLocator", new Vector3(-0.25f, 0, 0)).transform;
        feet.rightFootLocator = Child(board, "RightFootLocator", new Vector3(0.25f, 0, 0)).transform;
        GameObject snow = Child(sally, "snowParticle", new Vector3(0, 0, -0.5f));
        snow.AddComponent<ParticleEmitter>();
        snow.AddComponent<TrailRenderer>();
        var movement = sally.AddComponent<SnowboardMovement>();
        movement.Skeleton = skeleton.transform;
        movement.pelvisBone = pelvis.transform;
        movement.snowboard = board;
        movement.handLocator = hand.transform;
        movement.footLocator = foot.transform;
        return sally;
    }

    static GameObject Rider()
    {
        GameObject rider = Prefab("Snowboard (Marmot)", "Player_Skier", PlayerLayer);
        var body = rider.AddComponent<CharacterController>();
        // The controller spans y 0.05 to 2.05: centre 1.05, height 2.
        body.center = new Vector3(0, 1.05f, 0);
        body.radius = 0.4f;
        body.height = 2;
        rider.AddComponent<Rigidbody>().isKinematic = true;
        rider.AddComponent<AudioSource>().volume = 0f;
        Controls(rider, AvatarType.Skier);
        rider.AddComponent<Animation>();
        Child(rider, "Sport04", Vector3.zero);
        Child(rider, "Marmot_Snowboard", new Vector3(0.2f, 1.1f, 0.05f)).AddComponent<ParticleEmitter>();
        Child(rider, "Plane", new Vector3(0, 0, -1));
        rider.AddComponent<snowboardControl>();
        rider.AddComponent<snowboardControlAnimation>();
        return rider;
    }
}
