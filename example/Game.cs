/*
 * Builds the game's prefabs and its four scenes in code, setting each component's fields the way a
 * scene file would, and drives frames, button clicks and a status line for the host. Register must
 * run before any scene loads. It creates four platform prefabs and a snowball prefab, then
 * registers a builder for each scene, and Level01's builder captures the snowball prefab.
 * Resources.Register takes each prefab out of the live objects, so templates are never simulated.
 * Wait, Click and Status work only on the live scene: they step whole frames, call a button method
 * by reflection, or read objects back by name and tag.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity's editor files would hold: the prefabs and the four scenes, built in
/// code with the fields a scene file would set, and the frames, clicks and status line of the start.
/// </summary>
public static class Game {

    /// <summary>
    /// Each layer number is used twice: as a GameObject layer, and as a bit in Player's masks,
    /// where 1 &lt;&lt; 8 is 256 for ground and 1 &lt;&lt; 9 is 512 for death.
    /// </summary>
    const int GroundLayer = 8;
    const int DeathLayer = 9;

    // Level01 holds PlatformSpawn and falling platforms where platformSpawn is set, else PlatformGen.
    public static void Register(bool platformSpawn)
    {
        for (int i = 1; i <= 4; i++)
        {
            // The width is i + 1, so Platform1 is 2 by 0.5 and Platform4 is 5 by 0.5.
            GameObject platform = Box("Platform" + i, new Vector3(), new Vector2(i + 1, 0.5f), GroundLayer);
            platform.tag = "Platform";
            if (platformSpawn)
            {
                platform.AddComponent<Platforms>();
            }
            else
            {
                platform.AddComponent<PlatformMovement>();
            }
            // The prefab is removed from the live list here and can then only be loaded by its
            // name, Platform1 to Platform4.
            Resources.Register(platform);
        }

        // A body without gravity, so that touching a player sends a collision but never pushes it.
        GameObject snowball = Box("Snowball", new Vector3(), new Vector2(0.3f, 0.3f), 0);
        snowball.tag = "Snowball";
        snowball.AddComponent<MoveSnowball>();
        snowball.AddComponent<Rigidbody2D>().gravityScale = 0;
        Resources.Register(snowball);

        foreach (string menu in new[] { "Start", "P1Win", "P2Win" })
        {
            // Each menu scene holds a single ButtonScript, and Click finds it there.
            SceneManager.Register(menu, () => new GameObject("Button").AddComponent<ButtonScript>());
        }
        SceneManager.Register("Level01", () => Level(platformSpawn, snowball));
    }

    static void Level(bool platformSpawn, GameObject snowball)
    {
        new GameObject("LowerSpawn").transform.position = new Vector3(0, -6, 0);
        new GameObject("P1Lives").AddComponent<Text>();
        new GameObject("P2Lives").AddComponent<Text>();
        GameObject banner = new GameObject("SwitchBanner");
        // It starts inactive, so GameObject.Find misses it and Status reports the banner as false
        // until the game activates it.
        banner.SetActive(false);
        Box("Ground", new Vector3(0, 0, 0), new Vector2(8, 1), GroundLayer);
        // The death strips lie at y 9 and y -9 and are 60 wide, so leaving the screen upward or
        // downward touches one.
        Box("DeathTop", new Vector3(0, 9, 0), new Vector2(60, 1), DeathLayer);
        Box("DeathBottom", new Vector3(0, -9, 0), new Vector2(60, 1), DeathLayer);
        if (platformSpawn)
        {
            new GameObject("PlatformSpawn").AddComponent<PlatformSpawn>();
        }
        else
        {
            new GameObject("PlatformGen").AddComponent<PlatformGen>();
        }
        // Players start at x -2 and x 2 with centre y 1, so the 1-unit boxes rest on Ground's top
        // edge at y 0.5.
        Player("Player1", -2, banner, snowball);
        Player("Player2", 2, banner, snowball);
    }

    static void Player(string name, float x, GameObject banner, GameObject snowball)
    {
        GameObject player = Box(name, new Vector3(x, 1, 0), new Vector2(1, 1), 0);
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        body.mass = 2;
        body.gravityScale = 2;
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        PlayerController controller = player.AddComponent<PlayerController>();
        // Set looks the field up by reflection, so a name that does not match gives null from
        // GetField, and the SetValue call then throws.
        Set(controller, "m_lives", 3);
        Set(controller, "m_WhatIsGround", (LayerMask)(1 << GroundLayer));
        Set(controller, "m_WhatIsDeath", (LayerMask)(1 << DeathLayer));
        // The two checks sit half a unit below and above the centre, which are the bottom and top
        // edges of the 1-unit box.
        Set(controller, "m_GroundCheck", Child(player, "GroundCheck", 0, -0.5f));
        Set(controller, "m_CeilingCheck", Child(player, "CeilingCheck", 0, 0.5f));
        // The child sits one unit ahead, and EndPoint two; a negative x scale on the player
        // mirrors both to the other side.
        Child(player, "SnowballSpawn", 1, 0);
        Child(player, "EndPoint", 2, 0);
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.controller = controller;
        movement.snowBallPrefab = snowball.transform;
        movement.SwitchBanner = banner;
        movement.snowballHitable = 1;
    }

    static GameObject Box(string name, Vector3 position, Vector2 size, int layer)
    {
        GameObject box = new GameObject(name) { layer = layer };
        box.transform.position = position;
        box.AddComponent<Collider2D>().size = size;
        return box;
    }

    static Transform Child(GameObject parent, string name, float x, float y)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent.transform;
        child.localPosition = new Vector3(x, y, 0);
        return child;
    }

    // Private serialized fields, set as the inspector would.
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds / 0.02 rounded, so 0.3 gives 15 frames and 0.005 gives none.
        // A negative value also steps nothing.
        for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
        {
            Engine.Step();
        }
    }

    // A button click: the public ButtonScript method of that name in the loaded scene.
    public static bool Click(string method)
    {
        // Only ButtonScripts on active objects are found, and the first one is used.
        ButtonScript button = UnityEngine.Object.FindObjectsOfType<ButtonScript>().FirstOrDefault();
        // DeclaredOnly limits the lookup to ButtonScript's own public methods, so an inherited
        // name such as Invoke gives false.
        MethodInfo click = typeof(ButtonScript).GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
        if (button == null || click == null)
        {
            return false;
        }
        click.Invoke(button, null);
        return true;
    }

    public static string Status()
    {
        string line = $"time {Time.time:0.00} scene {SceneManager.activeSceneName}";
        foreach (string name in new[] { "Player1", "Player2" })
        {
            GameObject player = GameObject.Find(name);
            // A found player is written as its position with two decimals, the text of its lives
            // label and its frozen flag. This assumes the matching P1Lives or P2Lives object
            // exists.
            line += player == null ? $" | {name} -" : $" | {name} {(Vector2)player.transform.position} {GameObject.Find(name == "Player1" ? "P1Lives" : "P2Lives").GetComponent<Text>().text} frozen {player.GetComponent<PlayerController>().isFrozen}";
        }
        GameObject[] platforms = GameObject.FindGameObjectsWithTag("Platform");
        string heights = string.Join(" ", platforms.Select(p => p.transform.position.y.ToString("0.00")));
        // Find skips inactive objects, so banner is true only while the banner is shown.
        return line + $" | platforms {platforms.Length} at y {heights} snowballs {GameObject.FindGameObjectsWithTag("Snowball").Length} banner {GameObject.Find("SwitchBanner") != null}";
    }
}
