using UnityEngine;

// The stage-0 boss, Avdol, under "Boss/0" where LevelManager loads it (the other stage bosses are in
// StageBossPrefabs). Its animator carries what its clips would: the hit box each attack state switches on
// and the animation events that fire and chain its spell.
public static class BossPrefabs
{
    public static void Register ()
    {
        Engine.Prefabs["Boss/0"] = Avdol;
    }

    static GameObject Avdol ()
    {
        GameObject go = new GameObject("Avdol");
        go.transform.position = new Vector2(20, 4);
        go.AddComponent<SpriteRenderer>();
        Parts.Body(go);
        AIAvdol avdol = go.AddComponent<AIAvdol>();
        avdol.MaximumHP = 1000;
        Parts.Fill(avdol, ("fireCandlePooler", Parts.Pool(go, "fireCandlePooler", typeof(BulletLinearTowards), typeof(Damager))));
        Animator animator = go.GetComponent<Animator>();
        foreach ((string state, string hitBox) in new[] { ("MoveAttack", "moveAttackDamager"), ("JumpAttack", "jumpAttackDamager"),
            ("Fall", "fallDamager"), ("Slam", "slamDamager") })
        {
            go.transform.Find(hitBox).gameObject.SetActive(false);
            PlayerPrefabs.Clip clip = ScriptableObject.CreateInstance<PlayerPrefabs.Clip>();
            clip.on = new[] { hitBox };
            animator.AddBehaviour(state, clip);
        }
        animator.AddEvent("Attack", 0.3f, "AnimAttack");
        animator.AddEvent("Spell", 0.5f, "AnimSpell");
        animator.AddEvent("Spell_1", 0.3f, "AnimSpellAttack");
        animator.AddEvent("Spell_1", 0.8f, "AnimSpellEnd");
        return go;
    }
}
