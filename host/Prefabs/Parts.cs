using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

// What a unit prefab's inspector holds where its builder sets nothing else: every unset serialized field of
// the unit (and of its sub-units and relays, named AI*) gets a blank working part of its type. A GameObject
// is a child with a sprite and an animator, a Transform a child; a damager a hit box reaching the player; a
// gunner a muzzle with its own pool of projectiles of the kind it fires, each with a damager; a pool a few blank projectiles; a
// sub-unit a body of its own, filled the same way; clips and sprites blank assets; an array eight of them
// (twelve clips). A character's parts (PlayerPrefabs) are filled here too, as Make says.
public static class Parts
{
    static readonly Assembly game = typeof(AI).Assembly;

    public static T Fill<T> (T c, params (string field, object value)[] set) where T : Component
    {
        return Fill(c, null, set);
    }

    // The same for a part of a character, its weapon or its pooled thing (root; null for a boss's part): there a
    // part that looks for targets looks on the enemies' layer.
    public static T Fill<T> (T c, GameObject root, params (string field, object value)[] set) where T : Component
    {
        foreach ((string field, object value) in set)
        {
            Engine.Set(c, field, value);
        }
        foreach (FieldInfo f in Fields(c.GetType()))
        {
            if (root != null && f.Name == "TargetLayerMask")
            {
                f.SetValue(c, (LayerMask)LayerMask.GetMask("Player2"));
            }
            else if (f.GetValue(c) == null || f.GetValue(c) is Array a && a.Length == 0)
            {
                f.SetValue(c, Make(c.gameObject, root, f.Name, f.FieldType, f.DeclaringType.Name + "." + f.Name));
            }
        }
        return c;
    }

    // A unit's body: tagged "AI" on the layer the player's hits reach, its box a trigger (the code's damage
    // trigger: the player walks through units, their hits hurt, not their bodies), deciding on each entry of its
    // animator's "Idle", which it enters again every second it stays there. A state entered while the unit's
    // action is under way lasts until the action's code leaves it; any other returns to "Idle" after a second.
    public static void Body (GameObject go)
    {
        go.tag = "AI";
        go.layer = LayerMask.NameToLayer("Player2");
        Animator animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        animator.AddBehaviour("Idle", ScriptableObject.CreateInstance<AIAutoDecision>());
        animator.LoopDefault(1);
        animator.holds = a => !Equals(Engine.Get(a.GetComponent<AI>(), "currentAction"), AI.Action.none);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1, 2);
        box.isTrigger = true;
    }

    // The state names a hit box's field may carry (HitBoxes).
    static readonly string[] states = { "MoveAttack", "JumpAttack", "JumpJump", "Attack", "Spell1", "Spell", "Intro1", "Intro",
        "Death", "Move", "Jump", "Slam", "Fall", "Fire", "Ground", "Dash", "Victory", "Rise" };

    // The clips' animation events, named after the states they sit in: a unit's Anim<State><Step> method runs in
    // the longest state its code plays that starts the name, as written or as <State><n> for <State>_<n> (Move1
    // for Move_1), one naming no state in its Attack; early for an In/Enter/Start/Check/Warning step, late for
    // an Exit/End/Out/Back step, midway otherwise; one taking an int gets 0. A relay whose code plays no state
    // runs its events as its default state is entered. A method the builder already placed keeps its place.
    public static void Clips (Animator animator, Type unit)
    {
        List<string> played = Played(unit);
        foreach (MethodInfo m in unit.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name.StartsWith("Anim") && m.DeclaringType.Assembly == game && m.GetParameters().Length <= 1))
        {
            string rest = m.Name.Substring(4);
            // The played state that starts the rest as written, else as <State><n>; the longest.
            (string state, int score) = played.Select(s => (s, rest.StartsWith(s, StringComparison.OrdinalIgnoreCase) ? 2 * s.Length + 1
                : rest.StartsWith(s.Replace("_", "")) ? 2 * s.Length - 2 : 0)).Where(p => p.Item2 > 0).OrderByDescending(p => p.Item2).FirstOrDefault();
            state ??= played.Count == 0 ? animator.defaultState : played.Contains("Attack") ? "Attack" : null;
            if (state == null || animator.HasEvent(m.Name))
            {
                continue;
            }
            string step = rest.Substring(score / 2);
            float time = played.Count == 0 ? 0 : new[] { "In", "Enter", "Start", "Check", "Warning" }.Any(step.StartsWith) ? 0.1f
                : new[] { "Exit", "End", "Out", "Back" }.Any(step.StartsWith) ? 0.8f : 0.4f;
            animator.AddEvent(state, time, m.Name, m.GetParameters().Length == 1 ? (object)0 : null);
        }
    }

    // Events placed by hand, an int argument after the method's name ("AnimSpellSE 3").
    public static void Place (Animator animator, (string state, float time, string function)[] events)
    {
        foreach ((string state, float time, string function) in events)
        {
            string[] call = function.Split(' ');
            animator.AddEvent(state, time, call[0], call.Length > 1 ? int.Parse(call[1]) : null);
        }
    }

    static readonly Dictionary<short, OpCode> opCodes = typeof(OpCodes).GetFields().Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

    // The states a unit's code plays: the names that its methods, and the methods of its own and its base
    // classes that they call, pass to Animator.Play or SetTrigger (read from their IL); an AI's death plays "Death".
    static List<string> Played (Type unit)
    {
        HashSet<string> played = new HashSet<string>();
        HashSet<MethodBase> seen = new HashSet<MethodBase>();
        Stack<MethodBase> todo = new Stack<MethodBase>();
        for (Type t = unit; t.Assembly == game && t != typeof(AI) && t != typeof(Unit); t = t.BaseType)
        {
            foreach (Type n in t.GetNestedTypes(BindingFlags.NonPublic).Append(t))
            {
                n.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).ToList().ForEach(todo.Push);
            }
        }
        if (typeof(AI).IsAssignableFrom(unit))
        {
            played.Add("Death");
        }
        while (todo.Count > 0)
        {
            MethodBase m = todo.Pop();
            byte[] il = m.GetMethodBody()?.GetILAsByteArray();
            if (!seen.Add(m) || il == null)
            {
                continue;
            }
            string text = null;
            for (int i = 0; i < il.Length;)
            {
                OpCode op = opCodes[il[i] == 0xFE ? unchecked((short)(0xFE00 | il[i + 1])) : il[i]];
                i += op.Size;
                int token = op.OperandType == OperandType.InlineString || op.OperandType == OperandType.InlineMethod ? BitConverter.ToInt32(il, i) : 0;
                i += op.OperandType switch
                {
                    OperandType.InlineNone => 0,
                    OperandType.ShortInlineBrTarget or OperandType.ShortInlineI or OperandType.ShortInlineVar => 1,
                    OperandType.InlineVar => 2,
                    OperandType.InlineI8 or OperandType.InlineR => 8,
                    OperandType.InlineSwitch => 4 + 4 * BitConverter.ToInt32(il, i),
                    _ => 4,
                };
                if (op == OpCodes.Ldstr)
                {
                    text = m.Module.ResolveString(token);
                }
                else if (token != 0)
                {
                    MethodBase callee = m.Module.ResolveMethod(token, m.DeclaringType.GetGenericArguments(), m.IsGenericMethod ? m.GetGenericArguments() : null);
                    if (callee.DeclaringType == typeof(Animator) && (callee.Name == "Play" || callee.Name == "SetTrigger"))
                    {
                        played.Add(text);
                    }
                    else if ((callee.DeclaringType.DeclaringType ?? callee.DeclaringType).IsAssignableFrom(unit))
                    {
                        todo.Push(callee);
                    }
                }
            }
        }
        return played.ToList();
    }

    // A hit box named after a state its unit plays (attackDamager, damagerMoveAttack, jumpJumpCatch ...) is off but
    // while its unit's animator is in that state, as the clip switches it; one placed by hand (field, state) in the
    // states given, from the time after a state's name ("Spell 2.5"); any other stays on.
    public static void HitBoxes (Component unit, params (string field, string state)[] placed)
    {
        List<string> played = Played(unit.GetType());
        foreach (FieldInfo f in Fields(unit.GetType()).Where(f => IsDamager(f.FieldType)))
        {
            Component box = f.GetValue(unit) as Component;
            string state = states.FirstOrDefault(s => f.Name.ToLower().Contains(s.ToLower()));
            string[] hand = placed.Where(p => p.field == f.Name).Select(p => p.state).ToArray();
            string[] on = hand.Length > 0 ? hand : played.Contains(state) ? new[] { state } : new string[0];
            if (box == null || on.Length == 0 || box.transform.parent != unit.transform)
            {
                continue;
            }
            box.gameObject.SetActive(false);
            foreach (string[] s in on.Select(s => s.Split(' ')))
            {
                PlayerPrefabs.Clip clip = ScriptableObject.CreateInstance<PlayerPrefabs.Clip>();
                clip.on = new[] { box.name };
                clip.from = s.Length > 1 ? float.Parse(s[1], System.Globalization.CultureInfo.InvariantCulture) : 0;
                unit.GetComponent<Animator>().AddBehaviour(s[0], clip);
            }
        }
    }

    // An object made of the given parts (a unit, a Bullet flight, a damager, relays ...) under go, or a
    // template when go is null. A part with a "damager" field gets the object's damager.
    public static GameObject Thing (GameObject parent, string name, params Type[] parts)
    {
        if (parent == null)
        {
            return Engine.Prefab(() => Thing(new GameObject(name), parts));
        }
        return Thing(Host.Child<Transform>(parent, name).gameObject, parts);
    }

    static GameObject Thing (GameObject go, Type[] parts)
    {
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        if (parts.Any(t => typeof(AI).IsAssignableFrom(t)))
        {
            Body(go);
        }
        else if (parts.Any(t => typeof(Bullet).IsAssignableFrom(t)))
        {
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
        }
        Component hurt = parts.Where(IsDamager).Select(t => Hurts(go, t)).LastOrDefault();
        foreach (Type t in parts.Where(t => !IsDamager(t)))
        {
            Component c = go.AddComponent(t);
            if (c is Bullet b)
            {
                b.dur = 5;
            }
            if (c is BulletVelocity v)
            {
                v.Speed = 10;
            }
            else if (hurt != null && Fields(t).Any(f => f.Name == "damager" && f.FieldType.IsInstanceOfType(hurt)))
            {
                Engine.Set(c, "damager", hurt);
            }
            if (t.Name.StartsWith("AI"))
            {
                Fill(c);
            }
            Clips(go.GetComponent<Animator>(), t);
            if (c is Unit u)
            {
                u.MaximumHP = 1000;
                HitBoxes(u);
            }
        }
        return go;
    }

    public static SimpleObjectPooler Pool (GameObject parent, string name, params Type[] parts)
    {
        return Host.Pool(parent, name, Thing(null, name + "Shot", parts));
    }

    static bool IsDamager (Type t)
    {
        return typeof(Damager).IsAssignableFrom(t) || typeof(DamagerTrigger).IsAssignableFrom(t);
    }

    // The serialized fields the inspector shows, of the game's own classes up to (not with) AI and Unit.
    public static IEnumerable<FieldInfo> Fields (Type type)
    {
        for (Type t = type; t != null && t.Assembly == game && t != typeof(AI) && t != typeof(Unit); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized)
                {
                    yield return f;
                }
            }
        }
    }

    // A blank working part of type t for the field name (key "class.field") of owner's component. A boss's part
    // reaches the player and has a sprite and an animator. A character's (root) reaches the enemies
    // (PlayerPrefabs.Hit), is the character's own part (its stand, its mana, a Unit) where it has one, and is
    // or hands out what PlayerPrefabs.pooled names for its key; an array of it holds five.
    static object Make (GameObject owner, GameObject root, string name, Type t, string key)
    {
        Type[] parts = PlayerPrefabs.pooled.TryGetValue(key, out Type[] p) ? p : new Type[0];
        // A pool under go of blank things, or of shots.
        SimpleObjectPooler Pooler (GameObject go, string pool, bool shot) => root != null
            ? Host.Pool(go, pool, PlayerPrefabs.Thing(name + "Thing", shot, parts))
            : Pool(go, pool, shot ? new[] { typeof(BulletVelocity), t == typeof(GunnerVelocityList) ? typeof(DamagerTriggerList) : typeof(Damager) } : new Type[0]);
        if (t.IsArray)
        {
            Type e = t.GetElementType();
            Array a = Array.CreateInstance(e, root != null ? 5 : e == typeof(AudioClip) ? 12 : 8);
            for (int i = 0; i < a.Length; i++)
            {
                a.SetValue(Make(owner, root, name + i, e, key), i);
            }
            return a;
        }
        if (t == typeof(AudioClip) || t == typeof(Sprite))
        {
            return Resources.Load((root ?? owner).name + "/" + name, t);
        }
        if (root != null && (typeof(Unit).IsAssignableFrom(t) || typeof(PlayerStand).IsAssignableFrom(t) || typeof(UnitMP).IsAssignableFrom(t)))
        {
            return root.GetComponentsInChildren<Component>(true).FirstOrDefault(t.IsInstanceOfType);
        }
        if (t == typeof(GameObject) && parts.Length > 0)
        {
            return PlayerPrefabs.Thing(name, false, parts);
        }
        if (t == typeof(GameObject) || t == typeof(Transform))
        {
            GameObject go = root != null ? Host.Child<Transform>(owner, name).gameObject : Thing(owner, name);
            return t == typeof(GameObject) ? go : go.transform;
        }
        if (root != null && typeof(Damager).IsAssignableFrom(t))
        {
            return PlayerPrefabs.Hit(owner, name, owner.GetComponent<Rigidbody2D>() != null && owner.GetComponent<PlayerControl>() == null);
        }
        if (typeof(ObjectPooler).IsAssignableFrom(t))
        {
            return Pooler(owner, name, root == null || PlayerPrefabs.shots.Contains(key));
        }
        if (typeof(Component).IsAssignableFrom(t) && t != typeof(Component) && !t.IsAbstract)
        {
            Component c = root != null ? Host.Child<Transform>(owner, name).gameObject.AddComponent(t) : Thing(owner, name, t).GetComponent(t);
            if (c is AreaFindTarget)
            {
                // The skills' targets: the enemies up to 8 units ahead of the character.
                c.transform.localPosition = new Vector3(4, 0, 0);
                Engine.Set(c, "size", new Vector2(8, 8));
                Engine.Set(c, "layers", LayerMask.GetMask("Player2"));
            }
            if (c is GunnerVelocity || c is GunnerSummon || c is GunnerPosition)
            {
                Engine.Set(c, "objectPooler", Pooler(c.gameObject, "pool", c is GunnerVelocity));
            }
            return root != null && t.Assembly == game ? Fill(c, root) : c;
        }
        return null;
    }

    // A damager of type t on go, reaching the player: a box damager checks its size, a trigger one its collider.
    static Component Hurts (GameObject go, Type t)
    {
        if (typeof(DamagerTrigger).IsAssignableFrom(t))
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(2, 2);
            return go.AddComponent(t);
        }
        Damager d = (Damager)go.AddComponent(t);
        d.size = new Vector2(2, 2);
        d.Layers = LayerMask.GetMask("Player1");
        return d;
    }
}
