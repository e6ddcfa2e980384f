using UnityEngine;

// The title scene: the title screen with its animator and its music.
public static class TitleScene
{
    public static void Build ()
    {
        GameObject title = new GameObject("Title");
        StartScene start = title.AddComponent<StartScene>();
        Engine.Set(start, "animator", title.AddComponent<Animator>());
        Engine.Set(start, "bgm", Resources.Load<AudioClip>("Bgm/Title"));
    }
}
