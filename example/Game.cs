using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the scenes in build order, loads "Menu" and runs
/// one frame after each command read from standard input, then prints what the scene shows.
/// </summary>
public static class Game
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
            Console.WriteLine("scene " + Engine.scenes[Engine.level].name);
            Engine.drawn.ForEach(Console.WriteLine);
            foreach (GameObject o in Engine.objects.Where(o => o.active))
            {
                Console.WriteLine("object " + o.name + " " + o.transform.position);
            }
        }
    }

    // Builds the scenes and loads "Menu"; a test starts each game here too
    public static void Start()
    {
        Engine.Reset();
        Engine.scenes.Clear();
        Engine.scenes.Add(("Menu", () =>
        {
            new GameObject("GameMaster").AddComponent<GameMaster>();
            new GameObject("User").AddComponent<User>();
            new GameObject("MenuScript").AddComponent<MenuScript>();
        }));
        Engine.scenes.Add(("GG WP", () =>
        {
            new GameObject("MenuScript").AddComponent<MenuScript>();
            new GameObject("UsingDB").AddComponent<UsingDB>();
        }));
        for (int i = 1; i <= 4; i++)
        {
            Engine.scenes.Add(("World" + i, World));
        }
        Application.LoadLevel("Menu");
        Engine.Frame();
    }

    private static void World()
    {
        GameObject samurai = new GameObject("Samurai") { tag = "Player" };
        samurai.AddComponent<Animation>();
        SamuraiSettings settings = samurai.AddComponent<SamuraiSettings>();
        settings.changeableVariables = new[] { new Modifiers { Modifiername = "Health", Value = 2 }, new Modifiers { Modifiername = "Damage", Value = 1 } };
        settings.texture = new[] { new Texture(), new Texture() };
        // The prefabs are inactive: they stay out of play until SkeletonGenerator copies them
        new GameObject("SkeletonGenerator").AddComponent<SkeletonGenerator>().Skeletons = new[] { "SkeletonNormal", "SkeletonDark", "SkeletonFresh", "Skeleton" }.Select(name =>
        {
            GameObject skeleton = new GameObject(name) { tag = "Enemy", active = false };
            skeleton.AddComponent<Animation>();
            skeleton.AddComponent<SkeletonSettings>();
            return skeleton.AddComponent<Rigidbody>();
        }).ToArray();
        GameObject box = new GameObject("FoodBox") { tag = "hp" };
        box.AddComponent<Renderer>();
        box.AddComponent<FoodBox>();
    }

    // type TEXT, click CAPTION, hold KEY, release KEY, move X Y Z, touch NAME, wait SECONDS
    public static void Command(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        int frames = 1;
        Transform player = GameObject.FindWithTag("Player")?.transform;
        switch (words[0])
        {
            case "type": Engine.typed = rest; break;
            case "click": Engine.clicked = rest; break;
            case "hold": if (Engine.keys.Add(rest)) Engine.pressed.Add(rest); break;
            case "release": Engine.keys.Remove(rest); break;
            case "move":
                float[] p = rest.Split(' ').Select(float.Parse).ToArray();
                player.position = new Vector3(p[0], p[1], p[2]);
                break;
            // The character controller touches that object
            case "touch": player.SendMessage("OnControllerColliderHit", new ControllerColliderHit(Engine.objects.Find(o => o.active && o.name == rest))); break;
            case "wait": frames = (int)MathF.Round(float.Parse(rest) / Time.deltaTime); break;
        }
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            Engine.Frame();
        }
    }
}
