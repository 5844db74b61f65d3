/*
 * Maps each tap direction to a randomly chosen attack and each motion type to an animation name.
 * Attack names map to the enemy directions they hit. The slot table wraps each name with its
 * direction list in a one-entry Hashtable and groups these per tap, and getAbility returns one
 * entry of the tapped group at random.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NinjaAbilities : MonoBehaviour {
    
    /// <summary>
    /// Each variant name of a hit maps to a one-element list, and all variants of one hit share a
    /// direction; for example, every level1_hit2 entry targets TOP_RIGHT.
    /// </summary>
    private static Dictionary<string, List<ENEMY_DIRECTIONS>> NINJA_ABILITIES_LVL1 = new Dictionary<string, List<ENEMY_DIRECTIONS>>()
    {
        { "level1_hit1", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.TOP_LEFT} },
        { "level1_hit1_1", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.TOP_LEFT} },
        
        { "level1_hit2", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.TOP_RIGHT} },
        { "level1_hit2_1", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.TOP_RIGHT} },
        { "level1_hit2_2", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.TOP_RIGHT} },
        
        { "level1_hit3", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.DOWN_LEFT} },
        { "level1_hit3_1", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.DOWN_LEFT} },
        { "level1_hit3_2", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.DOWN_LEFT} },
        
        { "level1_hit4", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.DOWN_RIGHT} },
        { "level1_hit4_1", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.DOWN_RIGHT} },
        { "level1_hit4_2", new List<ENEMY_DIRECTIONS>(){ ENEMY_DIRECTIONS.DOWN_RIGHT} },
    };
    
    private static Dictionary<NINJA_MOTION, string> ninjaMotions = new Dictionary<NINJA_MOTION, string>() {
        { NINJA_MOTION.START_ANIMATION, "start"},
        { NINJA_MOTION.SWORD_IN_ANIMATION, "ninja_sword_in"},
        { NINJA_MOTION.SWORD_OUT_ANIMATION, "ninja_sword_out"},
        { NINJA_MOTION.IDLE_ANIMATION, "menu_idle"},
        { NINJA_MOTION.TAKE_DAMAGE_ANIMATION, "ninja_hit"},
        { NINJA_MOTION.DIE_ANIMATION, "ninja_die"},
    };
    
    /// <summary>
    /// Static field initializers run in textual order, so NINJA_ABILITIES_LVL1 must stay declared
    /// above this table, or these lookups fail on a null dictionary. Top-left has two variants and
    /// the other taps have three.
    /// </summary>
    public static Hashtable INTERACTION_SLOTS_LVL_1 = new Hashtable()
    {
        {INTERACTION_TYPE.TAP_TOP_LEFT, new List<Hashtable>(){new Hashtable(){{"level1_hit1", NINJA_ABILITIES_LVL1["level1_hit1"]}}, new Hashtable(){{"level1_hit1_1", NINJA_ABILITIES_LVL1["level1_hit1_1"]}}} },
        {INTERACTION_TYPE.TAP_TOP_RIGHT, new List<Hashtable>(){new Hashtable(){{"level1_hit2", NINJA_ABILITIES_LVL1["level1_hit2"]}}, new Hashtable(){{"level1_hit2_1", NINJA_ABILITIES_LVL1["level1_hit2_1"]}}, new Hashtable(){{"level1_hit2_2", NINJA_ABILITIES_LVL1["level1_hit2_2"]}}} },
        {INTERACTION_TYPE.TAP_DOWN_LEFT, new List<Hashtable>(){new Hashtable(){{"level1_hit3", NINJA_ABILITIES_LVL1["level1_hit3"]}}, new Hashtable(){{"level1_hit3_1", NINJA_ABILITIES_LVL1["level1_hit3_1"]}}, new Hashtable(){{"level1_hit3_2", NINJA_ABILITIES_LVL1["level1_hit3_2"]}}} },
        {INTERACTION_TYPE.TAP_DOWN_RIGHT, new List<Hashtable>(){new Hashtable(){{"level1_hit4", NINJA_ABILITIES_LVL1["level1_hit4"]}}, new Hashtable(){{"level1_hit4_1", NINJA_ABILITIES_LVL1["level1_hit4_1"]}}, new Hashtable(){{"level1_hit4_2", NINJA_ABILITIES_LVL1["level1_hit4_2"]}}}},
    };
    
    public static Hashtable getAbility (INTERACTION_TYPE interaction) {
        return getAbilityByDirection(INTERACTION_SLOTS_LVL_1, interaction);
    }
    
    private static Hashtable getAbilityByDirection (Hashtable interactionAbilitySlots, INTERACTION_TYPE interactionType) {
        // A tap with no slot in the table yields null here, and the Count read below then throws.
        List<Hashtable> interactionList = interactionAbilitySlots[interactionType] as List<Hashtable>;
        // The int overload of Random.Range excludes the maximum, so with three variants the index
        // is 0, 1 or 2, each equally likely.
        int randomIndex = UnityEngine.Random.Range(0, interactionList.Count);
        return interactionList[randomIndex];
    }
  
    public static string getNinjaMotion (NINJA_MOTION motionType) {
        // The dictionary indexer throws KeyNotFoundException for a motion not listed above.
        return ninjaMotions[motionType];
    }
}
