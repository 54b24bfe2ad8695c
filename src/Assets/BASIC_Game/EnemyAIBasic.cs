/*
 * Acts for the faction in its faction field on a timer. Start schedules PerformAction, which rolls
 * two dice of 0 to 9, compares planet counts to set victoryState and maps that state, or the
 * opening timer, to a tactic. dice2 then picks an action family by weighted ranges, and dice picks
 * a branch inside that family. Each branch narrows Planet.planetList through the Select helpers
 * and hands the chosen target to AttackStart or Planet.Launch, which send a fraction of ships from
 * the commanding planets. The steps share state through fields: the dice, victoryState, and
 * lastChose, which each Perform method sets before SelectTargetPlanet reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

///<summary>
/// EnemyAI 
/// - Attached to 3 faction game objects
/// - Behaviour - Every DecisionRate seconds - Select a random action based on the current tactic
///</summary>
public class EnemyAIBasic : MonoBehaviour
{
    /// <summary>
    /// PerformAction has no case for Wait, so a Wait tactic makes that call launch nothing.
    /// </summary>
    public enum Tactic
    {
        Defensive,
        Agresssive,
        Passive,
        WildCard,
        Wait
    }

    /// <summary>
    /// Won and Lost end PerformAction at the start of its next call; Winning, Even and Losing
    /// choose the tactic and the branch inside each Perform method.
    /// </summary>
    public enum VictoryState
    {
        Winning,
        Losing,
        Even,
        Won,
        Lost
    }

    /// <summary>
    /// Start passes this to InvokeRepeating once, so changing it later does not change the call
    /// interval, though PerformAction still subtracts the current value from openingTacticsTimer.
    /// </summary>
    public float DecisionRate = 4.0f;
    /// <summary>
    /// When false, the matching die is not rerolled and keeps its last or inspector-set value, so
    /// the same branch is taken on every call.
    /// </summary>
    public bool rollDiceEnable = true;
    public bool rollDice2Enable = true;

    /// <summary>
    /// dice selects the branch inside a Perform method and dice2 selects which Perform method runs;
    /// RollDice keeps both in 0 to 9.
    /// </summary>
    public int dice;
    public int dice2;

    /// <summary>
    /// Tactic in force for the current call; it is reassigned only while the opening timer runs or
    /// when victoryState is Winning, Even or Losing, otherwise the previous value carries over.
    /// </summary>
    Tactic temperance = Tactic.Agresssive;

    /// <summary>
    /// Recomputed by UpdateVictoryState on each PerformAction call and read by the switch in every
    /// Perform method.
    /// </summary>
    [HideInInspector]
    public VictoryState victoryState = VictoryState.Even;

    /// <summary>
    /// Counted down by DecisionRate once per call, not by real time. With 15 and a rate of 4 the
    /// opening tactic is used at timer values 15, 11, 7 and 3, four calls in all, after which the
    /// timer sits at -1.
    /// </summary>
    public float openingTacticsTimer = 15;
    public Tactic tacticOpening = Tactic.Passive;
    public Tactic tacticWinning = Tactic.Agresssive;
    public Tactic tacticEven = Tactic.Agresssive;
    /// <summary>
    /// Has no initializer, so unless set in the inspector it holds the enum's first member,
    /// Defensive.
    /// </summary>
    public Tactic tacticLosing;

    /// <summary>
    /// Used to find owned planets, to leave them out of enemy lists, and passed to every
    /// Planet.Launch call.
    /// </summary>
    public ShipSprite.Faction faction = ShipSprite.Faction.Other;

    /// <summary>
    /// Each Perform method sets this before choosing targets, and SelectTargetPlanet switches on
    /// it, so target choice depends on which action family ran in the same call.
    /// </summary>
    public Tactic lastChose = Tactic.Passive;

    // Use this for initialization
    void Start()
    {
        // First call after 2 seconds, then every DecisionRate seconds; the method is found by its
        // string name, so renaming PerformAction would stop the AI from acting.
        InvokeRepeating("PerformAction", 2.0f, DecisionRate);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Counts planets owned by this faction against planets owned by any other faction, skipping
    /// those with Faction.None, and compares the two counts using the number of home planets still
    /// set.
    /// </summary>
    void UpdateVictoryState()
    {
        int faction1 = 0;
        int faction2 = 0;
        // Starts at -1, so it ends one below the number of non-null home planets; with all three
        // present it is 2.
        int total = -1;

        if (GameUI.jediHomePlanet != null)
        {
            total++;
        }

        if (GameUI.darkSideHomePlanet != null)
        {
            total++;
        }

        if (GameUI.otherHomePlanet != null)
        {
            total++;
        }


        foreach (Planet p in Planet.planetList)
        {
            if (p.faction != ShipSprite.Faction.None)
            {
                if (p.faction == faction)
                {
                    faction1++;
                }
                else
                {
                    faction2++;
                }
            }
        }

        // Lost is tested first, so if no planet has an owner both counts are 0 and the result is
        // Lost, not Won.
        if (faction1 == 0)
        {
            victoryState = VictoryState.Lost;
        }
        else if (faction2 == 0)
        {
            victoryState = VictoryState.Won;
        }
        else if (faction1 < (faction2/total-1))
        {
            victoryState = VictoryState.Losing;
        }
        else if (faction1 > (faction2/total+1))
        {
            victoryState = VictoryState.Winning;
        }
        else
        {
            victoryState = VictoryState.Even;
        }
    }

    /// <summary>
    /// The integer overload of Range excludes its upper bound, so this returns 0 to 9, ten equally
    /// likely values.
    /// </summary>
    int RollDice()
    {
        return UnityEngine.Random.Range(0, 10);
    }

    void PerformAction()
    {
        // Tested before UpdateVictoryState, so a call that first reaches Won or Lost still runs to
        // the end; only the next call stops here.
        if (victoryState == VictoryState.Lost || victoryState == VictoryState.Won)
        {
            return; // Don't play anymore
        }

        if (rollDiceEnable)
        {
            dice = RollDice();
        }
        if (rollDice2Enable)
        {
            dice2 = RollDice();
        }

        // Runs after the dice so the Perform methods see the fresh roll and the fresh state
        // together.
        UpdateVictoryState();


        // During the opening the state is still computed and used inside the Perform methods, but
        // it does not choose the tactic.
        if (openingTacticsTimer > 0)
        {
            openingTacticsTimer -= DecisionRate;
            temperance = tacticOpening;
        }
        else
        {
            // Won and Lost have no case here, so temperance keeps its previous value; the Perform
            // methods have no branch for those states either, so such a call launches nothing.
            switch (victoryState)
            {
                case VictoryState.Winning:
                    temperance = tacticWinning;
                    break;
                case VictoryState.Even:
                    temperance = tacticEven;
                    break;
                case VictoryState.Losing:
                    temperance = tacticLosing;
                    break;
            }
        }

        // dice2 weights the family. Aggressive: 0-4 aggressive (50%), 5-8 passive (40%), 9 wild
        // card (10%). Defensive: 0-6 defensive (70%), 7-8 aggressive (20%), 9 wild card. Passive:
        // 0-3 passive (40%), then 4-5 defensive, 6-7 aggressive and 8-9 wild card at 20% each. A
        // dice2 set by hand to 10 or more matches no range and nothing happens.
        switch (temperance)
        {
            case Tactic.Agresssive:
                if (dice2 < 5)
                {
                    PerformAgressiveAction();
                }
                else if (dice2 < 9)
                {
                    PerformPassiveAction();
                }
                else if (dice2 < 10)
                {
                    PerformWildCardAction();
                }
                break;

            case Tactic.Defensive:
                if (dice2 < 7)
                {
                    PerformDefensiveAction();
                }
                else if (dice2 < 9)
                {
                    PerformAgressiveAction();
                }
                else if (dice2 < 10)
                {
                    PerformWildCardAction();
                }
                break;

            case Tactic.Passive:
                if (dice2 < 4)
                {
                    PerformPassiveAction();
                }
                else if (dice2 < 6)
                {
                    PerformDefensiveAction();
                }
                else if (dice2 < 8)
                {
                    PerformAgressiveAction();
                }
                else if (dice2 < 10)
                {
                    PerformWildCardAction();
                }
                break;

            case Tactic.WildCard:
                //100% Wild Card
                PerformWildCardAction();
                break;
        }

    }

    /// <summary>
    /// The target is drawn from the joined accessible lists, so a planet reachable from several
    /// owned planets appears several times and is likelier to be picked; it may belong to any
    /// faction, this one included.
    /// </summary>
    void PerformWildCardAction()
    {
        lastChose = Tactic.WildCard;

        Planet[] factionPlanets = SelectFactionPlanets(Planet.planetList.ToArray(), faction);

        if (factionPlanets == null || factionPlanets.Count() == 0)
        {
            return; // Nothing we can do
        }

        //50% Random Planet
        AttackRandomPlanet(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.5f);
    }

    /// <summary>
    /// The bool attack helpers return false only when they found no target, and the nested ifs
    /// below rely on that to fall back to another move.
    /// </summary>
    void PerformAgressiveAction()
    {
        lastChose = Tactic.Agresssive;
        // planetList is copied and filtered in list order, so factionPlanets[0], used below as the
        // point distances are measured from, is the first owned planet in that list.
        Planet[] factionPlanets = SelectFactionPlanets(Planet.planetList.ToArray(), faction);

        if (factionPlanets == null || factionPlanets.Count() == 0)
        {
            return; // Nothing we can do
        }

        switch (victoryState)
        {
            // Losing: dice 0-4 take the nearest reachable neutral planet, 5-6 hit a weak enemy or
            // else a neutral planet, and 7-9 stage beside the target.
            case VictoryState.Losing:

                if (dice < 5)
                {
                    // Try for closest planet or any planet
                    AttackClosestEmptyPlanet(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.3f, factionPlanets[0].transform.position);
                }
                else if (dice < 7)
                {
                    //Try for a weaker enemy or any enemy                        
                    if (!AttackWeakerEnemy(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.6f))
                    {
                        // Distance is measured from factionPlanets[0], not from each launching
                        // planet; every owned planet sends 30% to the same target.
                        AttackClosestEmptyPlanet(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.3f, factionPlanets[0].transform.position);
                    }
                }
                else
                {
                    //Attack enemy home planet - prepare
                    AttackEnemyHomeworldPrepare(factionPlanets, 0.6f);
                }

                break;
            case VictoryState.Even:

                // Even: 0-2 hit a weak enemy at 0.8 or else stage, 3-5 hit a weak enemy at 0.5 or
                // else the nearest neutral planet, and 6-9 route everything toward the target.
                if (dice < 3)
                {
                    //Try for a weaker enemy or any enemy                        
                    if (!AttackWeakerEnemy(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.8f))
                    {
                        AttackEnemyHomeworldPrepare(factionPlanets, 0.6f);
                    }
                }
                else if (dice < 6)
                {
                    //Try for a weaker enemy or any empty                        
                    if (!AttackWeakerEnemy(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.5f))
                    {
                        AttackClosestEmptyPlanet(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.5f, factionPlanets[0].transform.position);
                    }
                }
                else
                {
                    //Attack enemy home planet
                    AttackEnemyHomeworld(factionPlanets, 0.6f);
                }

                break;

            case VictoryState.Winning:
                // Winning: 0-1 go for the reachable enemy with most units or fall back to the
                // nearest neutral planet at 0.6, 2-4 do the same at 0.5, 5-6 attack the target,
                // and 7-9 stage beside it.
                if (dice < 2)
                {
                    //Try for a stronger enemy or any empty                        
                    if (!AttackStrongerEnemy(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.8f))
                    {
                        //Try for a stronger enemy or any empty                        
                        if (!AttackStrongerEnemy(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.0f))
                        {
                            AttackClosestEmptyPlanet(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.6f, factionPlanets[0].transform.position);
                        }

                    }
                }
                else if (dice < 5)
                {
                    //Try for a stronger enemy or any empty                        
                    if (!AttackStrongerEnemy(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.5f))
                    {
                        AttackClosestEmptyPlanet(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.6f, factionPlanets[0].transform.position);
                    }
                }
                else if (dice < 7)
                {
                    //Attack enemy home planet
                    AttackEnemyHomeworld(factionPlanets, 0.6f );
                }
                else
                {
                    //Attack enemy home planet - prepare
                    AttackEnemyHomeworldPrepare(factionPlanets, 0.6f);
                }


                break;
        }

    }

    /// <summary>
    /// Only the Losing branch protects owned planets; the Even and Winning branches stage beside
    /// the target or attack it.
    /// </summary>
    void PerformDefensiveAction()
    {
        lastChose = Tactic.Defensive;
        Planet[] factionPlanets = SelectFactionPlanets(Planet.planetList.ToArray(), faction);

        if (factionPlanets == null || factionPlanets.Count() == 0)
        {
            return; // Nothing we can do
        }

        switch (victoryState)
        {
            case VictoryState.Losing:
                // Losing: dice 0-4 reinforce the most-attacked owned planet and top up a thin
                // reachable planet, and 5-9 route 70% from each planet toward home.
                if (dice < 5)
                {
                    // Defend
                    DefendPlanetsUnderAttack(factionPlanets, factionPlanets, 0.35f);

                    // Get low population planets
                    Planet[] lowFactionPlanets = SelectPlanetsWithFactionPopulationLessThan(SelectPlanetsAccessableFrom(factionPlanets), 0.5f);
                    // This list is filtered only by ratio, so it may hold planets of any faction;
                    // it is sorted fewest units first, and element 0 gets 30% from every owned
                    // planet.
                    if (lowFactionPlanets != null && lowFactionPlanets.Count() > 0)
                    {
                        AttackStart(factionPlanets, lowFactionPlanets[0], 0.3f);
                    }
                }
                else
                {
                    // Defend Homeworld
                    DefendHomeworld(factionPlanets, 0.7f);
                }

                break;
            case VictoryState.Even:

                // Even: 0-4 stage beside the target, 5-6 act from the well-stocked planets, and
                // 7-9 attack the target.
                if (dice < 5)
                {
                    //Attack enemy home planet - prepare
                    AttackEnemyHomeworldPrepare(factionPlanets, 0.6f);
                }
                else if (dice < 7)
                {
                    // Check planets well defended 
                    factionPlanets = SelectPlanetsWithFactionPopulationMoreThan(factionPlanets, 0.75f);

                    // factionPlanets now holds only owned planets above 75% of their limit, most
                    // units first. If none qualify, the full owned list is rebuilt and attacks a
                    // weak enemy at 0.7; otherwise only the well-stocked planets launch.
                    if (factionPlanets == null || factionPlanets.Count() == 0)
                    {
                        // Reselect
                        factionPlanets = SelectFactionPlanets(Planet.planetList.ToArray(), faction);

                        // Attack Weakish
                        AttackWeakerEnemy(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.7f);
                    }
                    else
                    {
                        // The list is sorted by factionUnits descending, so distance is measured
                        // from the strongest well-stocked planet; if no reachable planet is
                        // neutral it takes the closest enemy instead.
                        if (!AttackClosestEmptyPlanet(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.3f, factionPlanets[0].transform.position))
                        {
                            AttackClosestEnemy(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.3f, factionPlanets[0].transform.position);
                        }
                    }
                }
                else
                {
                    //Attack enemy home planet
                    AttackEnemyHomeworld(factionPlanets, 0.6f);
                }

                break;
            case VictoryState.Winning:
                // Winning: dice 0-5 (60%) stage beside the target and 6-9 (40%) attack it.
                if (dice < 6)
                {
                    //Attack enemy home planet - prepare
                    AttackEnemyHomeworldPrepare(factionPlanets, 0.6f);
                }
                else
                {
                    //Attack enemy home planet
                    AttackEnemyHomeworld(factionPlanets, 0.6f);
                }
                break;
        }
    }

    void PerformPassiveAction()
    {
        lastChose = Tactic.Passive;

        Planet[] factionPlanets = SelectFactionPlanets(Planet.planetList.ToArray(), faction);

        if (factionPlanets == null || factionPlanets.Count() == 0)
        {
            return; // Nothing we can do
        }

        switch (victoryState)
        {
            case VictoryState.Losing:

                // Losing: 0-4 take the neutral planet furthest from the first owned planet, 5-6
                // send 30% toward home, and 7-9 take the closest neutral planet. Both neutral
                // moves fall back to attacking the target when nothing reachable is neutral.
                if (dice < 5)
                {
                    //Try Nearish
                    if (!AttackFurthestEmptyPlanet(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.7f, factionPlanets[0].transform.position))
                    {
                        AttackEnemyHomeworld(factionPlanets, 0.6f);
                    }
                }
                else if (dice < 7)
                {
                    // Defend
                    DefendHomeworld(factionPlanets, 0.3f);
                }
                else
                {
                    //Try Nearish
                    if (!AttackClosestEmptyPlanet(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.7f, factionPlanets[0].transform.position))
                    {
                        AttackEnemyHomeworld(factionPlanets, 0.6f);
                    }
                }

                break;
            case VictoryState.Even:

                // Counts neutral planets across the whole map, not only reachable ones, so the
                // reachable search below may still find none and fall back. With no neutral
                // planets left, dice 5-9 launch nothing.
                if (SelectFactionPlanets(Planet.planetList.ToArray(), ShipSprite.Faction.None).Count() > 0)
                {
                    //Empty Planets
                    if (dice < 3)
                    {
                        //Try Nearish
                        if (!AttackFurthestEmptyPlanet(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.7f, factionPlanets[0].transform.position))
                        {
                            AttackEnemyHomeworld(factionPlanets, 0.6f);
                        }
                    }
                    else if (dice < 7)
                    {
                        //Attack enemy home planet - prepare
                        AttackEnemyHomeworldPrepare(factionPlanets, 0.6f);
                    }
                    else
                    {
                        //Attack enemy home planet
                        AttackEnemyHomeworld(factionPlanets, 0.6f);
                    }
                }
                else if (dice < 5)
                {
                    //Try for a weaker enemy or any empty                        
                    AttackWeakerEnemy(SelectPlanetsAccessableFrom(factionPlanets), factionPlanets, 0.5f);
                }

                break;
            case VictoryState.Winning:
                // With neutral planets left, 0-2 stage and 3-9 attack at 0.6. With none, 0-4
                // attack at 0.7 and 5-9 launch nothing this call.
                if (SelectFactionPlanets(Planet.planetList.ToArray(), ShipSprite.Faction.None).Count() > 0 )
                {
                    // Empty Planets
                    if (dice < 3)
                    {
                        //Attack enemy home planet - prepare
                        AttackEnemyHomeworldPrepare(factionPlanets, 0.6f);
                    }
                    else
                    {
                        //Attack enemy home planet
                        AttackEnemyHomeworld(factionPlanets, 0.6f);
                    }
                }
                else if (dice < 5)
                {
                    //Attack enemy home planet
                    AttackEnemyHomeworld(factionPlanets, 0.7f);
                }
                break;
        }
    }


    /// <summary>
    /// Prefers the reachable enemy planet with most units among those whose unit ratio is above
    /// zero. Otherwise it falls back to the first reachable enemy in list order, and it returns
    /// false only when no reachable planet counts as an enemy.
    /// </summary>
    bool AttackStrongerEnemy(Planet[] planetsToCheck, Planet[] planetsToCommand, float percent)
    {        
        Planet[] factionPlanets = SelectEnemyPlanets(planetsToCheck, faction);
        factionPlanets = SelectPlanetsWithFactionPopulationMoreThan(factionPlanets, 0.0f);

        if (factionPlanets.Length > 0)
        {
            AttackStart(planetsToCommand, factionPlanets[0], percent);
            return true;
        }

        factionPlanets = SelectEnemyPlanets(planetsToCheck, faction);

        if (factionPlanets.Length > 0)
        {
            AttackStart(planetsToCommand, factionPlanets[0], percent);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each commanding planet gets its own Launch call because its route from its own waypoint
    /// differs; every planet sends percent toward the planet its route yields. Always returns true.
    /// </summary>
    bool AttackEnemyHomeworld(Planet[] planetsToCommand, float percent )
    {
        Planet target = SelectTargetPlanet();

        foreach (Planet p in planetsToCommand)
        {
            // The destination is the planet held by the element Peek returns from the path toward
            // the target's waypoint, not necessarily the target itself.
            Planet accessable = SelectAccessableRouteTo(target, p);

            AttackStart(new Planet[]{  p }, accessable, percent);
        }

        return true;
    }

    /// <summary>
    /// Finds the owned planet nearest to SelectTargetPlanet's pick, which need not be a home
    /// planet, and routes every commanding planet toward it to gather beside the target. Always
    /// returns true.
    /// </summary>
    bool AttackEnemyHomeworldPrepare(Planet[] planetsToCommand, float percent)
    {
        Debug.Log("AttackEnemyHomeworldPrepare");
        // SelectTargetPlanet reads lastChose, so the staging point moves with whichever action
        // family called this.
        Planet target = SelectClosestPlanet(SelectFactionPlanets(Planet.planetList.ToArray(), faction), SelectTargetPlanet().transform.position);
        Debug.Log("Done");

        foreach (Planet p in planetsToCommand)
        {
            Planet accessable = SelectAccessableRouteTo(target, p);

            AttackStart(new Planet[] { p }, accessable, percent);
        }

        return true;
    }

    /// <summary>
    /// Routes each planet toward this faction's home planet, and after each launch a roll of 8 or 9
    /// (20%) ends the loop. With three planets the first always sends, the second sends with chance
    /// 0.8, and the third with 0.8 × 0.8 = 0.64.
    /// </summary>
    bool DefendHomeworld(Planet[] planetsToCommand, float percent)
    {
        Planet target = SelectHomeWorld();
       
        foreach (Planet p in planetsToCommand)
        {
            Planet accessable = SelectAccessableRouteTo(target, p);

            AttackStart(new Planet[] { p }, accessable, percent);

            if (RollDice() > 7)
            {
                break;
            }
        }

        return true;
    }

    /// <summary>
    /// Prefers the reachable enemy with fewest units among those under half their limit; 30 units
    /// of a 100 limit is 0.3 and qualifies. Otherwise it takes the first reachable enemy, and it
    /// returns false only when none exists.
    /// </summary>
    bool AttackWeakerEnemy(Planet[] planetsToCheck, Planet[] planetsToCommand, float percent)
    {
        Planet[] factionPlanets = SelectEnemyPlanets(planetsToCheck, faction);
        factionPlanets = SelectPlanetsWithFactionPopulationLessThan(factionPlanets, 0.5f);

        if (factionPlanets.Length > 0)
        {
            AttackStart(planetsToCommand, factionPlanets[0], percent);
            return true;
        }

        factionPlanets = SelectEnemyPlanets(planetsToCheck, faction);

        if (factionPlanets.Length > 0)
        {
            AttackStart(planetsToCommand, factionPlanets[0], percent);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Measured with Vector3.Distance from position; SelectClosestPlanet keeps the earlier planet
    /// on a tie and returns null for an empty list, which gives false here.
    /// </summary>
    bool AttackClosestEnemy(Planet[] planetsToCheck, Planet[] planetsToCommand, float percent, Vector3 position)
    {
        Planet[] factionPlanets = SelectEnemyPlanets(planetsToCheck, faction);
        Planet factionPlanet = SelectClosestPlanet(factionPlanets, position);

        if (factionPlanet != null)
        {
            AttackStart(planetsToCommand, factionPlanet, percent);
            return true;
        }

        return false;
    }

    bool AttackFurthestEnemy(Planet[] planetsToCheck, Planet[] planetsToCommand, float percent, Vector3 position)
    {
        Planet[] factionPlanets = SelectEnemyPlanets(planetsToCheck, faction);

        if (factionPlanets.Length > 0)
        {
            AttackStart(planetsToCommand, factionPlanets[0], percent);
            return true;
        }

        return false;
    }

    /// <summary>
    /// SelectPlanetsUnderAttack keeps only planets of this AI's faction and sorts them by
    /// underAttackCount, so element 0 is the planet most attacked.
    /// </summary>
    bool DefendPlanetsUnderAttack(Planet[] planetsToCheck, Planet[] planetsToCommand, float percent)
    {
        Planet[] factionPlanets = SelectPlanetsUnderAttack(planetsToCheck, faction);

        if (factionPlanets.Length > 0)
        {
            AttackStart(planetsToCommand, factionPlanets[0], percent);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Neutral means Planet.faction is Faction.None; returns false when no reachable planet is
    /// neutral, which lets callers fall back.
    /// </summary>
    bool AttackClosestEmptyPlanet(Planet[] planetsToCheck, Planet[] planetsToCommand, float percent, Vector3 position)
    {
        Planet[] factionPlanets = SelectFactionPlanets(planetsToCheck, ShipSprite.Faction.None);
        Planet factionPlanet = SelectClosestPlanet(factionPlanets, position);

        if (factionPlanet != null)
        {
            AttackStart(planetsToCommand, factionPlanet, percent);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same as AttackClosestEmptyPlanet, except it picks the neutral reachable planet furthest from
    /// position.
    /// </summary>
    bool AttackFurthestEmptyPlanet(Planet[] planetsToCheck, Planet[] planetsToCommand, float percent, Vector3 position)
    {
        Planet[] factionPlanets = SelectFactionPlanets(planetsToCheck, ShipSprite.Faction.None);
        Planet factionPlanet = SelectFurthestPlanet(factionPlanets, position);

        if (factionPlanet != null)
        {
            AttackStart(planetsToCommand, factionPlanet, percent);
            return true;
        }        

        return false;
    }

    /// <summary>
    /// Picks uniformly by index, duplicates included, and launches straight through Planet.Launch,
    /// which matches what AttackStart does.
    /// </summary>
    void AttackRandomPlanet(Planet[] planetsToCheck, Planet[] planetsToCommand, float percent)
    {
        Planet targetPlanet = SelectRandomPlanet(planetsToCheck);
                
        foreach (Planet planet in planetsToCommand)
        {
            planet.Launch(percent, targetPlanet, faction);
        }
    }

    /// <summary>
    /// Keeps only planets of targetFaction first; SelectRandomPlanet returns null when none match.
    /// </summary>
    void AttackRandomPlanet(Planet[] planetsToCheck, Planet[] planetsToCommand, ShipSprite.Faction targetFaction, float percent)
    {
        Planet targetPlanet = SelectRandomPlanet(planetsToCheck, targetFaction);

        foreach (Planet planet in planetsToCommand)
        {
            planet.Launch(percent, targetPlanet, faction);
        }
    }

    /// <summary>
    /// Every planet in the array launches the same fraction at one target and passes this AI's
    /// faction; percent goes through unchanged, and this class passes values from 0.0 to 0.8.
    /// </summary>
    void AttackStart(Planet[] planetsToLaunch, Planet planetToAttack, float percent)
    {
        foreach (Planet planet in planetsToLaunch)
        {
            planet.Launch(percent, planetToAttack, faction);
        }
    }

    /// <summary>
    /// The integer Range with upper bound Length gives an index from 0 to Length-1; returns null
    /// when no planet matches.
    /// </summary>
    Planet SelectRandomPlanet(Planet[] planetsToCheck, ShipSprite.Faction targetFaction)
    {
        Planet[] factionPlanets = SelectFactionPlanets(planetsToCheck, targetFaction);

        if (factionPlanets.Length > 0)
        {
            return factionPlanets[UnityEngine.Random.Range(0, factionPlanets.Length)];
        }

        return null;
    }

    Planet SelectRandomPlanet(Planet[] planetsToCheck)
    {
        return planetsToCheck[Random.Range(0, planetsToCheck.Length)];
    }

    /// <summary>
    /// Keeps input order and compares Planet.faction, the same owner field UpdateVictoryState
    /// counts.
    /// </summary>
    Planet[] SelectFactionPlanets(Planet[] planetsToCheck, ShipSprite.Faction targetFaction)
    {
        List<Planet> factionPlanets = new List<Planet>();
        foreach (Planet p in planetsToCheck)
        {
            if (p.faction == targetFaction)
            {
                factionPlanets.Add(p);
            }
        }
        return factionPlanets.ToArray();
    }

    /// <summary>
    /// Compares studPile.faction, not Planet.faction as SelectFactionPlanets does, and keeps input
    /// order.
    /// </summary>
    Planet[] SelectEnemyPlanets(Planet[] planetsToCheck, ShipSprite.Faction targetFaction)
    {

        List<Planet> factionPlanets = new List<Planet>();
        foreach (Planet p in planetsToCheck)
        {
            if (p.studPile.faction != targetFaction)
            {
                factionPlanets.Add(p);
            }
        }
        return factionPlanets.ToArray();
    }

    /// <summary>
    /// Linear scan starting from element 0; the strict &lt; keeps the earliest of equally close
    /// planets. Returns null for an empty array.
    /// </summary>
    Planet SelectClosestPlanet(Planet[] planetsToCheck, Vector3 position)
    {

        List<Planet> factionPlanets = new List<Planet>();
        if (planetsToCheck.Count() == 0)
        {
            return null;
        }

        Planet closestPlanet = planetsToCheck[0];
        float closestDistance = Vector3.Distance(position, closestPlanet.transform.position);

        foreach (Planet p in planetsToCheck)
        {
            float distance = Vector3.Distance(position, p.transform.position);
            if (distance < closestDistance)
            {
                closestPlanet = p;
                closestDistance = distance;
            }
        }

        return closestPlanet;
    }

    /// <summary>
    /// Mirrors SelectClosestPlanet with a strict &gt;, returning the planet at the greatest
    /// distance; ties keep the earliest, and an empty array gives null.
    /// </summary>
    Planet SelectFurthestPlanet(Planet[] planetsToCheck, Vector3 position)
    {

        List<Planet> factionPlanets = new List<Planet>();
        if (planetsToCheck.Count() == 0)
        {
            return null;
        }

        Planet closestPlanet = planetsToCheck[0];
        float closestDistance = Vector3.Distance(position, closestPlanet.transform.position);

        foreach (Planet p in planetsToCheck)
        {
            float distance = Vector3.Distance(position, p.transform.position);
            if (distance > closestDistance)
            {
                closestPlanet = p;
                closestDistance = distance;
            }
        }

        return closestPlanet;
    }

    /// <summary>
    /// Keeps planets owned by this AI's faction field with underAttackCount above zero, then sorts
    /// them by that count, largest first.
    /// </summary>
    Planet[] SelectPlanetsUnderAttack(Planet[] planetsToCheck, ShipSprite.Faction targetFaction)
    {
        List<Planet> underAttack = new List<Planet>();

        Planet[] factionPlanets = SelectFactionPlanets(planetsToCheck, faction);

        foreach (Planet p in factionPlanets)
        {
            if (p.underAttackCount > 0)
            {
                underAttack.Add(p);
            }
        }

        IEnumerable<Planet> orderedUnderAttack = underAttack.OrderByDescending(planet => planet.underAttackCount);
        return orderedUnderAttack.ToArray();
    }

    /// <summary>
    /// Keeps planets not owned by this faction that are under attack and still hold ships from this
    /// faction's own ship list, then sorts them by shipsOther count, largest first. Any faction
    /// without a case gives an empty array.
    /// </summary>
    Planet[] SelectPlanetsAttacking(Planet[] planetsToCheck, ShipSprite.Faction targetFaction)
    {
        List<Planet> attacking = new List<Planet>();

        foreach (Planet p in planetsToCheck)
        {
            if (p.faction != faction)
            {
                if (p.underAttackCount > 0)
                {
                    switch (faction)
                    {
                        case ShipSprite.Faction.Jedi:
                            if (p.shipsJedi.Count > 0)
                            {
                                attacking.Add(p);
                            }
                        break;
                        case ShipSprite.Faction.DarkSide:

                            if (p.shipsDarkSide.Count > 0)
                            {
                                attacking.Add(p);
                            }
                        break;
                        case ShipSprite.Faction.Other:

                            if (p.shipsOther.Count > 0)
                            {
                                attacking.Add(p);
                            }

                        break;
                    }
                }
            }
        }

        
        IEnumerable<Planet> attackingPlanets = new List<Planet>();
        switch (faction)
        {
            case ShipSprite.Faction.Jedi:
                attackingPlanets = attacking.OrderByDescending(planet => planet.shipsOther.Count);
                break;
            case ShipSprite.Faction.DarkSide:
                attackingPlanets = attacking.OrderByDescending(planet => planet.shipsOther.Count);
                break;
            case ShipSprite.Faction.Other:
                attackingPlanets = attacking.OrderByDescending(planet => planet.shipsOther.Count);
                break;
        }

        return attackingPlanets.ToArray();
    }

    /// <summary>
    /// Ratio is factionUnits over populationLimit in float, so 60 of 80 gives 0.75 and fails a 0.75
    /// threshold because the test is strict. Results are sorted most units first, so element 0 is
    /// the strongest match.
    /// </summary>
    Planet[] SelectPlanetsWithFactionPopulationMoreThan(Planet[] planetsToCheck, float percent)
    {
        List<Planet> planetsWithFactionPopHigher = new List<Planet>();

        foreach (Planet p in planetsToCheck)
        {
            if ((float)p.factionUnits / p.populationLimit > percent)
            {
                planetsWithFactionPopHigher.Add(p);
            }
        }

        IEnumerable<Planet> moreThanPlanets = planetsWithFactionPopHigher.OrderByDescending(planet => planet.factionUnits);
        return moreThanPlanets.ToArray();
    }

    /// <summary>
    /// Same ratio with a strict &lt;, sorted fewest units first, so element 0 is the weakest match.
    /// </summary>
    Planet[] SelectPlanetsWithFactionPopulationLessThan(Planet[] planetsToCheck, float percent)
    {
        List<Planet> planetsWithFactionPopHigher = new List<Planet>();

        foreach (Planet p in planetsToCheck)
        {
            if ((float)p.factionUnits / p.populationLimit < percent)
            {
                planetsWithFactionPopHigher.Add(p);
            }
        }

        IEnumerable<Planet> moreThanPlanets = planetsWithFactionPopHigher.OrderBy(planet => planet.factionUnits);
        return moreThanPlanets.ToArray();
    }

    /// <summary>
    /// Joins each planet's planetsAccessableNoDanger list without removing duplicates, so a planet
    /// reachable from two sources appears twice.
    /// </summary>
    Planet[] SelectPlanetsAccessableFrom(Planet[] planetsToCheck)
    {
        List<Planet> accessable = new List<Planet>();

        foreach (Planet p in planetsToCheck)
        {
            accessable.AddRange(p.planetsAccessableNoDanger);
        }

        return accessable.ToArray();
    }

    /// <summary>
    /// Keeps the planets whose accessible list contains targetPlanet, that is, those that can reach
    /// it directly.
    /// </summary>
    Planet[] SelectPlanetsAccessableTo(Planet targetPlanet, Planet[] planetsToCheck)
    {
        List<Planet> accessable = new List<Planet>();

        foreach (Planet p in planetsToCheck)
        {
            if (p.planetsAccessableNoDanger.Contains(targetPlanet) )
            {
                accessable.Add(p);
            }
        }

        return accessable.ToArray();
    }

    /// <summary>
    /// Asks the waypoint graph for a path from planetToCheck's waypoint to the target's waypoint
    /// and returns the planet held by the element Peek gives.
    /// </summary>
    Planet SelectAccessableRouteTo(Planet targetPlanet, Planet planetToCheck)
    {
        return planetToCheck.waypoint.GetPathWaypointIncludingPlanets(targetPlanet.waypoint).Peek().planet;        
    }

    Planet[] SelectPlanetsThatCanAccess(Planet planetToReach, Planet[] planetsToCheck)
    {
        List<Planet> accessable = new List<Planet>();

        foreach (Planet p in planetsToCheck)
        {
            accessable.AddRange(p.planetsAccessableNoDanger);
        }

        return accessable.ToArray();
    }

    /// <summary>
    /// Each faction prefers one opponent's home planet and takes the other when that one is null.
    /// Jedi and DarkSide prefer otherHomePlanet; any other faction prefers darkSideHomePlanet, then
    /// jediHomePlanet. Returns null if both are null.
    /// </summary>
    Planet SelectEnemyHomeWorld()
    {
        Planet target = null;

        if (faction == ShipSprite.Faction.Jedi)
        {
            if (GameUI.otherHomePlanet == null)
            {
                target = GameUI.darkSideHomePlanet;
            }
            else
            {
                target = GameUI.otherHomePlanet;
            }
        }
        else if (faction == ShipSprite.Faction.DarkSide)
        {
            if (GameUI.otherHomePlanet == null)
            {
                target = GameUI.jediHomePlanet;
            }
            else
            {
                target = GameUI.otherHomePlanet;
            }
        }
        else
        {
            if (GameUI.darkSideHomePlanet == null)
            {
                target = GameUI.jediHomePlanet;
            }
            else
            {
                target = GameUI.darkSideHomePlanet;
            }
        }

        return target;
    }

    /// <summary>
    /// Any faction other than Jedi or DarkSide, None included, maps to otherHomePlanet.
    /// </summary>
    Planet SelectHomeWorld()
    {
        Planet target = null;

        if (faction == ShipSprite.Faction.Jedi)
        {
            target = GameUI.jediHomePlanet;
        }
        else if (faction == ShipSprite.Faction.DarkSide)
        {
            target = GameUI.darkSideHomePlanet;
        }
        else
        {
            target = GameUI.otherHomePlanet;
        }

        return target;
    }

    /// <summary>
    /// Picks by lastChose: Aggressive takes the enemy planet with most units, Defensive the one
    /// with fewest, Passive the one nearest the centroid of all enemy planets, and WildCard the
    /// first in planetList order. Returns null when there are no enemy planets or lastChose has no
    /// case.
    /// </summary>
    Planet SelectTargetPlanet()
    {
        Planet target = null;
        // Searches the whole map, reachable or not, and counts a planet as an enemy by its
        // studPile.faction.
        Planet[] enemyPlanets = SelectEnemyPlanets(Planet.planetList.ToArray(), faction);

        Debug.Log("enemy planets found " + enemyPlanets.Length + " - " + enemyPlanets.Count() + " tactic " + lastChose.ToString());

        if (enemyPlanets.Count() == 0)
        {
            Debug.Log("found no enemy planets " + enemyPlanets.Length + " - " + enemyPlanets.Count() );
            return null;
        }

        switch (lastChose)
        {
            case Tactic.Agresssive:
                // A threshold of -1 keeps every planet with a non-negative ratio, so this call
                // only sorts them by factionUnits, most first.
                enemyPlanets = SelectPlanetsWithFactionPopulationMoreThan(enemyPlanets, -1.0f );                
                if (enemyPlanets.Count() == 0)
                {                    
                    break;
                }
                target = enemyPlanets[0];
                break;

            case Tactic.Defensive:

                enemyPlanets = SelectPlanetsWithFactionPopulationMoreThan(enemyPlanets, -1.0f);
                if (enemyPlanets.Count() == 0)
                {
                    break;
                }
                // The last element of that descending sort is the planet with the fewest units.
                target = enemyPlanets[enemyPlanets.Length-1];
                break;

            case Tactic.Passive:

                Vector3 middlePoint = Vector3.zero;

                if (enemyPlanets.Count() == 0)
                {
                    break;
                }

                foreach (Planet p in enemyPlanets)
                {
                    middlePoint += p.transform.position;
                }

                // Averages the positions: enemy planets at (0,0,0) and (4,0,2) give a centroid of
                // (2,0,1).
                middlePoint /= enemyPlanets.Count();

                target = SelectClosestPlanet(enemyPlanets, middlePoint);
                break;
            case Tactic.WildCard:

                if (enemyPlanets.Count() == 0)
                {
                    break;
                }
                target = enemyPlanets[0];
               
                break;
        }

        if (target == null)
        {
            Debug.Log("No Planets");
        }

        return target;
    }

}
