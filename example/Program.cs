// The start: builds the scene, then plays and prints a frame of 0.1 s for each input line, holding its keys.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Game
{
    public static GameObject Player, Rising;
    /// <summary>
    /// Whether the player rested on a piece after the previous frame, so Touch fires only on the
    /// frame a landing starts, not while the player stays down.
    /// </summary>
    static bool touching;

    public static void Main()
    {
        Scene();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Each word must name a KeyCode or Enum.Parse throws; an empty line plays a frame with
            // no keys held.
            Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>).ToArray());
            var p = Player.transform.position;
            var hazards = Tagged("CircleofDoom").Select(h => h.transform.position.x.ToString("0.0"));
            Console.WriteLine($"{Time.time:0.0}s player ({p.x:0.0}, {p.y:0.00}) {Player.GetComponent<SpriteRenderer>().sprite.name} " +
                $"pieces {Tagged("Platforms").Length} hazards [{string.Join(" ", hazards)}] rising {Rising.transform.position.y:0.0}");
        }
    }

    /// <summary>
    /// Only objects active in their hierarchy count, so the inactive prefabs and their children are
    /// left out despite their tags.
    /// </summary>
    public static GameObject[] Tagged(string tag) => GameObject.live.Where(g => g.tag == tag).ToArray();

    public static void Scene()
    {
        Engine.Reset();
        touching = false;
        // Prefabs stay inactive.
        var platform = Make("Platform", y: -1);
        platform.SetActive(false);
        platform.AddComponent<DecayingPlatforms>();
        // Pieces at x -12 to 12, 25 in all, hang under the inactive prefab, so none is live until
        // the copy made further down.
        for (var x = -12; x <= 12; x++) Make("Piece", x, -1, platform).tag = "Platforms";
        var hazard = Make("CircleofDoom");
        hazard.SetActive(false);
        hazard.tag = hazard.name;
        hazard.AddComponent<MoveLeft>();
        Player = Make("Player");
        Player.AddComponent<Rigidbody2D>();
        var movement = Player.AddComponent<PlayerMovement>();
        movement.spriteRenderer = Player.AddComponent<SpriteRenderer>();
        // Each pose's collider and sprite go by reflection into fields named after it, such as
        // crouchingCollider; the sprite names are what Main prints.
        foreach (var pose in new[] { "crouching", "idling", "jumping" })
        {
            Set(movement, pose + "Collider", Player.AddComponent<BoxCollider2D>());
            Set(movement, pose + "Sprite", new Sprite { name = pose });
        }
        var manager = Make("SpawnManager").AddComponent<SpawnManager>();
        manager.player = Player;
        manager.objectToSpawn = hazard;
        Set(manager, "platformPrefab", platform);
        // This copy is the live platform: the stub starts it active and copies the 25 tagged
        // pieces under it.
        UnityEngine.Object.Instantiate(platform);
        (Rising = Make("Rising", 8)).AddComponent<MoveUp>();
    }

    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var made = new GameObject(name);
        made.transform.position = new(x, y, 0);
        made.transform.parent = parent?.transform;
        return made;
    }

    static bool Near(float a, float b) => Math.Abs(a - b) <= 0.5f;

    static void Touch(GameObject other) => Player.GetComponent<PlayerMovement>().Call("OnCollisionEnter2D", new Collision2D(other));

    // Then the physics: falls, jumps, landing at y 0 over a piece, and collisions.
    public static void Frame(params KeyCode[] keys)
    {
        const float step = 0.1f;
        Engine.Step(step, keys);
        // Clearing touching here means the first landing after the player returns calls Touch
        // again.
        if (!Player.activeInHierarchy) { touching = false; return; }
        var body = Player.GetComponent<Rigidbody2D>();
        var p = Player.transform.position;
        var piece = Tagged("Platforms").FirstOrDefault(g => Near(g.transform.position.x, p.x));
        body.velocity.y += Physics2D.gravity.y * step;
        p.y += body.velocity.y * step;
        // Vector3 is a struct, so p is a copy and the transform still holds the old height:
        // landing needs a piece within half a unit in x, the player at or above 0 before the step
        // and at or below 0 after. At rest, velocity becomes -0.981 and p.y -0.0981, which lands
        // and snaps back to 0.
        var lands = piece != null && Player.transform.position.y >= 0 && p.y <= 0;
        if (lands) body.velocity.y = p.y = 0;
        Player.transform.position = p;
        if (lands && !touching) Touch(piece);
        touching = lands;
        // activeSelf is read again for each hazard, so once a touch deactivates the player, later
        // hazards in the list are skipped.
        foreach (var h in Tagged("CircleofDoom"))
            if (Player.activeSelf && Near(h.transform.position.x, p.x) && Near(h.transform.position.y, p.y))
                Touch(h);
    }
}
