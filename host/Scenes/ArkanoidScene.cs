using UnityEngine;
using UnityEngine.UI;

// The Arkanoid mini-game: bricks in a walled field, the ball gunner on the floor line (y -6) aimed with the
// mouse (screen and world points are the same here). Nothing in the game loads it.
public static class ArkanoidScene
{
    public static void Build ()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // The side walls and the top, on the layer the trajectory raycasts.
        Wall(-5.5f, 1, 1, 16);
        Wall(5.5f, 1, 1, 16);
        Wall(0, 8, 12, 1);
        new GameObject("FloorLine", typeof(SpriteRenderer)).transform.position = new Vector2(0, -6);
        GameObject warning = new GameObject("WarningLine", typeof(SpriteRenderer));
        warning.transform.position = new Vector2(0, -5);
        warning.SetActive(false);

        GameObject gunnerGo = new GameObject("BallGunner", typeof(SpriteRenderer));
        gunnerGo.transform.position = new Vector2(0, -6);
        BallGunner gunner = gunnerGo.AddComponent<BallGunner>();
        Engine.Set(gunner, "ballText", Host.Child<Text>(gunnerGo, "BallText"));
        Engine.Set(gunner, "ballPooler", Host.Pool(gunnerGo, "BallPooler", Engine.Prefab(Ball), 5));
        Trajectory trajectory = new GameObject("Trajectory").AddComponent<Trajectory>();
        Engine.Set(trajectory, "dotsParent", new GameObject("Dots"));
        Engine.Set(trajectory, "dotPrefab", Engine.Prefab(() => new GameObject("Dot", typeof(SpriteRenderer))));
        Engine.Set(gunner, "trajectory", trajectory);

        GameObject managerGo = new GameObject("ArkanoidManager");
        ArkanoidManager manager = managerGo.AddComponent<ArkanoidManager>();
        Engine.Set(manager, "ballGunner", gunner);
        Engine.Set(manager, "brickpooler", new[] { Host.Pool(managerGo, "BrickPooler", Engine.Prefab(Brick), 20) });
        Engine.Set(manager, "warningGo", warning);
    }

    static void Wall (float x, float y, float w, float h)
    {
        GameObject go = new GameObject("Wall", typeof(SpriteRenderer)) { layer = LayerMask.NameToLayer("Platforms") };
        go.transform.position = new Vector2(x, y);
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
    }

    // On the layer the lose and warning raycasts look for; its "death" state hides it when it ends.
    static GameObject Brick ()
    {
        GameObject go = new GameObject("Brick", typeof(SpriteRenderer), typeof(BoxCollider2D)) { layer = LayerMask.NameToLayer("Player2") };
        go.AddComponent<Animator>().AddBehaviour("death", ScriptableObject.CreateInstance<ActiveFalse>());
        Engine.Set(go.AddComponent<Brick>(), "hpText", Host.Child<Text>(go, "HpText"));
        return go;
    }

    // Tagged "Player" for the bricks; bounces without loss and without gravity.
    static GameObject Ball ()
    {
        GameObject go = new GameObject("Ball", typeof(SpriteRenderer)) { tag = "Player" };
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = 0.2f;
        circle.sharedMaterial = new PhysicsMaterial2D { bounciness = 1 };
        go.AddComponent<ArkanoidBall>();
        return go;
    }
}
