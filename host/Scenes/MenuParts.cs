/*
 * Builds the character panel and the achievement popup by creating engine objects, attaching
 * components and handing each field value to Engine.Set by field name. The helpers Object,
 * Children, Objects and Assets fetch numbered rows: a base name plus an index from 0, so a count
 * of 4 under "lock" covers lock0 to lock3. CharacterPanel puts the avatar part inside the
 * character part and builds the upgrade part as a separate root object. Each call creates a fresh
 * set of objects.
 */
using UnityEngine;
using UnityEngine.UI;

// What the menu scenes share: rows of blank engine objects, the achievement popup, and the character panel
// (with its avatar, upgrade and loading parts) that stage select, versus and rogue each hold.
public static class MenuParts
{
    public static GameObject Object (GameObject parent, string name)
    {
        return Host.Child<Transform>(parent, name).gameObject;
    }

    /// <summary>
    /// Fills n slots in index order, with slot i taken from the child named name plus i; an n of 0
    /// gives an empty array.
    /// </summary>
    public static T[] Children<T> (GameObject parent, string name, int n) where T : Component
    {
        T[] a = new T[n];
        for (int i = 0; i < n; i++)
        {
            a[i] = Host.Child<T>(parent, name + i);
        }
        return a;
    }

    public static GameObject[] Objects (GameObject parent, string name, int n)
    {
        GameObject[] a = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            a[i] = Object(parent, name + i);
        }
        return a;
    }

    /// <summary>
    /// Loads path plus index for 0 to n-1, so ("Voice/char", 11) gives Voice/char0 to Voice/char10.
    /// Resources.Load yields null for a missing asset, so a gap leaves a null slot and the array
    /// keeps its length.
    /// </summary>
    public static T[] Assets<T> (string path, int n) where T : Object
    {
        T[] a = new T[n];
        for (int i = 0; i < n; i++)
        {
            a[i] = Resources.Load<T>(path + i);
        }
        return a;
    }

    // The persistent achievement popup; a second copy destroys itself.
    public static void Achievements ()
    {
        GameObject go = new GameObject("AchievementManager");
        AchievementManager am = go.AddComponent<AchievementManager>();
        Engine.Set(am, "achievementText", Host.Child<Text>(go, "achievementText"));
        Engine.Set(am, "animator", go.AddComponent<Animator>());
        Engine.Set(am, "se", Resources.Load<AudioClip>("Audio/achievement"));
    }

    public static void CharacterPanel ()
    {
        new GameObject("TimeScale").AddComponent<TimeScale>();
        GameObject loading = new GameObject("Loading");
        loading.AddComponent<Animator>();
        loading.AddComponent<LoadingUI>();

        GameObject go = new GameObject("Character");
        CharacterUI character = go.AddComponent<CharacterUI>();
        // The count of 11 is shared with imgChars, imgT0s and imgT1s below, so an index that is in
        // range for one of these arrays is in range for the others.
        Engine.Set(character, "charAnswer", Assets<AudioClip>("Voice/char", 11));
        Engine.Set(character, "loading", Resources.Load<AudioClip>("Audio/loading"));
        Engine.Set(character, "lockChar", Children<Image>(go, "lock", 4));
        Engine.Set(character, "anim", go.AddComponent<Animator>());

        GameObject av = Object(go, "Avatar");
        AvatarUI avatar = av.AddComponent<AvatarUI>();
        Engine.Set(character, "avatarUI", avatar);
        Engine.Set(avatar, "anim", av.AddComponent<Animator>());
        Engine.Set(avatar, "imgChar", Host.Child<Image>(av, "imgChar"));
        Engine.Set(avatar, "imgChars", Assets<Sprite>("Avatar/char", 11));
        Engine.Set(avatar, "avatars", Assets<Sprite>("Avatar/skin", 4));
        Engine.Set(avatar, "imgT0", Host.Child<Image>(av, "imgT0"));
        Engine.Set(avatar, "imgT0s", Assets<Sprite>("Avatar/t0-", 11));
        Engine.Set(avatar, "imgT1", Host.Child<Image>(av, "imgT1"));
        Engine.Set(avatar, "imgT1s", Assets<Sprite>("Avatar/t1-", 11));
        GameObject skin = Object(av, "skinUI");
        Engine.Set(avatar, "skinUI", skin);
        Image[] btnSkin = Children<Image>(skin, "btnSkin", 2);
        // The field takes GameObjects, so the two Images found as btnSkin0 and btnSkin1 are passed
        // as their objects.
        Engine.Set(avatar, "btnSkin", new[] { btnSkin[0].gameObject, btnSkin[1].gameObject });
        foreach (Image b in btnSkin)
        {
            b.gameObject.AddComponent<RectTransform>();
        }
        Engine.Set(avatar, "checkmark", Host.Child<RectTransform>(skin, "checkmark"));
        Engine.Set(avatar, "avatarIcon", Assets<Sprite>("Avatar/icon", 8));

        GameObject up = new GameObject("Upgrade");
        UpgradeUI upgrade = up.AddComponent<UpgradeUI>();
        Engine.Set(upgrade, "skillPointCount", Host.Child<Text>(up, "skillPoint"));
        Engine.Set(upgrade, "cardIcon", Children<Image>(up, "cardIcon", 6));
        Engine.Set(upgrade, "cardName", Children<Text>(up, "cardName", 6));
        Engine.Set(upgrade, "cardDes", Children<Text>(up, "cardDes", 6));
        Engine.Set(upgrade, "bgCost", Objects(up, "bgCost", 4));
        Engine.Set(upgrade, "purchase", Children<Button>(up, "purchase", 4));
        Engine.Set(upgrade, "cardLight", Objects(up, "cardLight", 4));
        // The selection layer starts inactive, and its transform also serves as the waiting pool
        // at the end of this method, so pooled CardCell objects sit under a hidden parent.
        GameObject select = Object(up, "selectUpgradeUI");
        select.SetActive(false);
        Engine.Set(upgrade, "selectUpgradeUI", select);
        Engine.Set(upgrade, "card5bg", Host.Child<Image>(up, "card5bg"));
        Engine.Set(upgrade, "cardBgImg", Assets<Sprite>("Upgrade/cardBg", 2));
        // Engine.Prefab receives this function rather than a built cell; the function makes one
        // CardCell with its icon, name and description texts.
        Engine.Set(upgrade, "GameObjectToPool", Engine.Prefab(() =>
        {
            GameObject cell = new GameObject("CardCell");
            CardCell c = cell.AddComponent<CardCell>();
            Engine.Set(c, "cardIcon", Host.Child<Image>(cell, "icon"));
            Engine.Set(c, "cardName", Host.Child<Text>(cell, "name"));
            Engine.Set(c, "cardDes", Host.Child<Text>(cell, "des"));
            return cell;
        }));
        Engine.Set(upgrade, "_waitingPool", select.transform);
        Engine.Set(upgrade, "anim", up.AddComponent<Animator>());
    }
}
