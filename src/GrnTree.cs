using UnityEngine;

/// summon class
public class GrnTree : PlayerSummon
{
}
