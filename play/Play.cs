/*
 * Runs the game headless from the console: Main loads the menu scene, then treats each line read
 * from standard input as one frame of input and prints every object's state after it. Load
 * rebuilds a scene from scratch in code. Frame turns a line's tokens into input, menu calls or
 * teleports, steps the engine once, and then performs any scene change the frame asked for. All
 * state lives in static fields here and in the engine stub.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Play
{
    /// <summary>
    /// Name of the current scene; Load sets it, so after a frame that changed scene it already
    /// holds the new name.
    /// </summary>
    public static string scene;
    /// <summary>
    /// Menu behaviour of the last scene other than Main; Frame invokes "Menu." tokens on it.
    /// </summary>
    static Menu menu;

    /// <summary>
    /// Creates a named object at (x, y) with a box collider of the given size; the GameObject
    /// constructor adds it to the engine's object list.
    /// </summary>
    static GameObject Make(string name, float x, float y, float width, float height, int layer = 0)
    {
        var o = new GameObject(name) { layer = layer };
        o.transform.position = new Vector3(x, y, 0);
        o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return o;
    }

    public static void Load(string name)
    {
        // Removes all objects and resets input, quit and the pending scene, so a scene never
        // inherits the previous one's objects.
        Engine.Clear();
        scene = name;
        // Every scene other than Main consists of a single menu object.
        if (name != "Main")
        {
            menu = new GameObject("Menu").AddComponent<Menu>();
            return;
        }
        // Players start two units apart on layers 9 and 10, with their bottom edge (0.5 minus half
        // of 1 = 0) level with the ground's top at y 0.
        GameObject player1 = Make("Player1", 0, 0.5f, 1, 1, 9), player2 = Make("Player2", 2, 0.5f, 1, 1, 10);
        foreach (var player in new[] { player1, player2 })
        {
            player.tag = "Player";
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<Animator>();
        }
        // Ground and the platform share layer 8, the only layer in the grounded mask below (1 << 8
        // = 256).
        Make("Ground", -3.5f, -0.5f, 13, 1, 8);
        var controller = new GameObject("Controller").AddComponent<CharacterController>();
        controller.player1 = player1;
        controller.player2 = player2;
        var magnetObject = new GameObject("Magnet");
        magnetObject.AddComponent<SpriteRenderer>();
        var magnet = magnetObject.AddComponent<Magnetism>();
        magnet.player1 = player1;
        magnet.player2 = player2;
        controller.magnet = magnet;
        controller.layerMaskForGrounded = new LayerMask { value = 1 << 8 };
        // The rope starts at the players' midpoint (1, 0.5), with length 2, which is their
        // distance apart.
        var rope = Make("Rope", 1, 0.5f, 2, 0.3f);
        var line = rope.AddComponent<LineRenderer>();
        line.endWidth = 0.1f;
        var dynamicRope = rope.AddComponent<DynamicRope>();
        dynamicRope.origin = player1.transform;
        dynamicRope.target = player2.transform;
        dynamicRope.lineRender = line;
        var platform = Make("Platform", 4, -0.5f, 2, 1, 8);
        platform.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
        platform.AddComponent<PlatformDrop>();
        var goal = Make("Goal", 8, 1, 1, 2);
        // A trigger collider, so contacts with it arrive as OnTriggerEnter2D rather than
        // OnCollisionEnter2D.
        goal.GetComponent<Collider2D>().isTrigger = true;
        goal.AddComponent<GameWin>();
        var ball = Make("Ball", -3, 0.5f, 1, 1);
        ball.tag = "Ball";
        ball.AddComponent<Rigidbody2D>();
    }

    public static void Frame(string line)
    {
        // The previous set becomes last before held is replaced rather than cleared, since
        // clearing would empty last too; GetButtonDown then sees a token only on the first of
        // consecutive frames that hold it.
        Input.last = Input.held;
        Input.held = new HashSet<string>();
        // Any axis not named in this line reads 0.
        Input.axes.Clear();
        // Token forms are checked in order: "Menu.Name" calls that public method on the menu,
        // "axis=value" sets an axis, "name@x,y" moves the named object, and anything else is a
        // held button; e.g. "Horizontal=-1 Jump Ball@8,1" sets Horizontal to -1, holds Jump and
        // puts Ball at (8, 1).
        foreach (var token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (token.StartsWith("Menu.")) typeof(Menu).GetMethod(token[5..]).Invoke(menu, null);
            else if (token.Split('=') is [var axis, var value]) Input.axes[axis] = float.Parse(value);
            else if (token.Split('@', ',') is [var name, var x, var y]) GameObject.Find(name).transform.position = new Vector3(float.Parse(x), float.Parse(y), 0);
            else Input.held.Add(token);
        }
        Engine.Frame();
        // The scene change runs after the whole frame, so this frame's printout already shows the
        // new scene; a quit requested in the same frame takes precedence over it.
        if (SceneManager.loading != null && !Application.quitRequested) Load(SceneManager.loading);
    }

    /// <summary>
    /// Builds one indented line per object, adding rigidbody, collider, animator (only bools that
    /// are true), sprite and line details when the object has those components.
    /// </summary>
    static string Show(GameObject o)
    {
        var t = o.transform;
        var s = $"  {o.name} at {t.position} scale {t.localScale} rotation {t.eulerAngles.z:0.#}";
        if (o.GetComponent<Rigidbody2D>() is { } body) s += $" velocity {body.velocity} {body.constraints}";
        if (o.GetComponent<BoxCollider2D>() is { } box) s += $" collider {(box.enabled ? "on" : "off")} {box.size}";
        if (o.GetComponent<Animator>() is { } animator) s += " animator " + string.Join(",", animator.bools.Where(b => b.Value).Select(b => b.Key));
        if (o.GetComponent<SpriteRenderer>() is { } sprite) s += sprite.enabled ? " sprite shown" : " sprite hidden";
        if (o.GetComponent<LineRenderer>() is { } l) s += $" line {l.GetPosition(0)} to {l.GetPosition(1)}";
        return s;
    }

    public static void Main()
    {
        Load("GameStart");
        // The loop ends when a quit is requested or input runs out, and frames are counted from 1.
        for (int frame = 1; !Application.quitRequested && Console.ReadLine() is { } line; frame++)
        {
            Frame(line);
            Console.WriteLine($"frame {frame} {scene}");
            Engine.objects.ForEach(o => Console.WriteLine(Show(o)));
        }
    }
}
