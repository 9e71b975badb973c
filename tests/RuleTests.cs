/*
 * Checks the rules underneath the jobs, each in a new run from the title. They cover the title
 * cursor's bounds, what blocks the hero, battle damage, rage, mana and defeat, Escape's steps
 * back, and the inventory, equipment, scrolling, crafting and skill rules. Many tests first set a
 * value on the shared boar asset or on the heroes' stats, so the checked numbers come from known
 * inputs. The hero starts at 40 of 50 PV and 20 PM, and an unarmed blow takes 7 from the boar's
 * 24.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : Play
{
    /// <summary>
    /// The Enemy component of the shared World boar asset. Tests change its values before
    /// StartBattle so that the battle uses them.
    /// </summary>
    static Enemy Boar => World.Sanglier.GetComponent<Enemy>();

    static void StartBattle()
    {
        // Two steps right and Up face the boar, Space starts the battle, and half a second lets
        // its screen open.
        Keys(Right, Right, Up, Space);
        Run(0.5f);
    }

    // Attack, target, then the blow and the enemy's answer.
    static void Attack()
    {
        // Space chooses Attack and the tap chooses the target. The 3.5 seconds cover the hero's
        // blow and the boar's answer.
        Keys(Space);
        Tap(Space, 3.5f);
    }

    [Fact]
    public void TitleCursorStaysWithinItsTwoChoicesAndQuitEndsTheRun()
    {
        // Two Downs stay on quit and two Ups stay on new game, so the cursor never leaves its two
        // choices. Down and Space then quit.
        Keys(Down, Down);
        Assert.True(Shown("curseur quitter"));
        Keys(Up, Up);
        Assert.True(Shown("curseur nouvelle partie"));
        Assert.False(Shown("curseur quitter"));
        Keys(Down, Space);
        Assert.True(Engine.HasQuit);

        Restart();
        // Escape on the title also ends the run instead of opening the menu.
        Keys(Escape);
        Assert.True(Engine.HasQuit);
        Assert.False(Shown("Menu"));
    }

    [Fact]
    public void WallsCharactersWalkersAndAClosedDoorBlockTheHero()
    {
        NewGame();
        // Up only turns the hero, and Left from (-1, -0.5) is blocked. At (-0.5, -0.5), Down meets
        // the closed cellar door, which talks but loads nothing.
        Keys(Up);
        Assert.Equal("Chrom IdleHaut", Sprite);
        Keys(Left);
        Assert.Equal(At(-1, -0.5f), Hero.transform.position);
        Keys(Right, Right, Down);
        Assert.Equal("La porte de la cave est fermée à clé.", Text("text"));
        Keys(Space);
        Assert.False(Shown("dialogue"));
        Assert.Equal("ChambreHeros", Application.loadedLevelName);
        Assert.Equal(At(-0.5f, -0.5f), Hero.transform.position);
        // At (-0.25, -0.5) the hero waits for the walker to reach (0, -0.5). Right into it then
        // leaves him in place.
        Keys(Right);
        Until(() => Tomek.position == At(0, -0.5f));
        Keys(Right);
        Assert.Equal(At(-0.25f, -0.5f), Hero.transform.position);
    }

    [Fact]
    public void AttackAddsTheWeaponLessTheArmourAndFullRageTriplesTheEnemysBlow()
    {
        NewGame();
        // With the sword, a blow takes 11 from 100, against 7 bare-handed in the escape test. The
        // boar answers for 6, leaving 34 of 40. A second turn fills its rage to 2 of 2 and leaves
        // 28 PV. The full-rage blow is tripled to 18, so 28 becomes 10, and the rage falls back to
        // 1.
        Stats.warriorArme = World.Epee;
        Boar.hpMax = Boar.hpCurr = 100;
        StartBattle();
        Attack();
        Assert.Equal("PV : 89 / 100", Text("hpTextEnemy1"));
        Assert.Equal("PV : 34 / 50", Text("hpTextWarrior"));
        Attack();
        Assert.Equal("Rage : 2 / 2", Text("rageTextEnemy1"));
        Attack();
        Assert.Equal(10, Stats.warriorPV);
        Assert.Equal("Rage : 1 / 2", Text("rageTextEnemy1"));
    }

    [Fact]
    public void DamageIsNeverBelowZero()
    {
        NewGame();
        // The boar's armour of 50 and the hero's bonus of 20 exceed both blows, so each does 0 and
        // neither side loses a point.
        Boar.armor = 50;
        Stats.warriorBonusArmor = 20;
        StartBattle();
        Keys(Space);
        Tap(Space, 0.5f);
        Assert.Equal("Chrom attaque Sanglier et lui inflige 0 points de dommages !", Text("battleText"));
        Run(2f);
        Assert.Equal("Sanglier attaque Chrom et lui inflige 0 points de dommages !", Text("battleText"));
        Assert.Equal(40, Stats.warriorPV);
        Assert.Equal("PV : 24 / 24", Text("hpTextEnemy1"));
    }

    [Fact]
    public void PourfendreAddsItsLevelsBonusAndCostsMana()
    {
        NewGame();
        StartBattle();
        // Down, Space and Space open the skills and pick Pourfendre. At level 1 it takes 12 of the
        // boar's 24 and costs 5 of the 20 PM.
        Keys(Down, Space, Space);
        Attack();
        Assert.Equal("PV : 12 / 24", Text("hpTextEnemy1"));
        Assert.Equal("PM : 15 / 20", Text("manaTextWarrior"));
        // Raised to level 2 during the battle, it hits for 14. The shown damage is the whole blow
        // even though only 12 PV were left. The fight is won, and PM fall from 15 to 10.
        Skills.WarriorSkillsLevel[0] = 2;
        Keys(Space, Space);
        Tap(Space, 0.5f);
        Assert.Equal("14", Text("damageToEnemy1"));
        Assert.Equal("Le combat est gagné !", Text("battleText"));
        Assert.Equal("PM : 10 / 20", Text("manaTextWarrior"));
        Assert.Equal(10, Stats.warriorMana);

        // After the map returns, the mana is set to 4, below the cost of 5. Space in the same
        // place opens a battle again, whose cursor starts on Attack. The skill is then refused,
        // with no target cursor and no mana spent.
        Run(2.5f);
        Stats.warriorMana = 4;
        Keys(Space);
        Run(0.5f);
        Assert.True(Shown("cursorOnAttack"));
        Assert.False(Shown("cursorOnSkill"));
        Keys(Down, Space, Space);
        Assert.Equal("Pas assez de PM.", Text("battleText"));
        Assert.False(Shown("cursorEnemy1"));
        Assert.Equal("PM : 4 / 20", Text("manaTextWarrior"));
    }

    [Fact]
    public void AHeroWithNoHealthLeftLosesTheBattleAndTheEnemyStays()
    {
        NewGame();
        // An attack of 100 brings the hero to 0, not below. The lost battle closes after two
        // seconds, keeps the first battle flag set, and gives back the map music and the walk.
        Boar.attack = 100;
        StartBattle();
        Attack();
        Assert.Equal(0, Stats.warriorPV);
        Assert.Equal("Le combat est perdu !", Text("battleText"));
        Assert.False(Shown("cursorChrom"));
        Run(2f);
        Assert.False(Shown("Combat"));
        Assert.True(Control.BattleTab[0]);
        Assert.Equal("Musique de la chambre", Music);
        Keys(Right);
        Assert.Equal(At(-0.25f, -0.5f), Hero.transform.position);
    }

    [Fact]
    public void EscapeStepsBackFromTheTargetAndFromTheSkills()
    {
        NewGame();
        StartBattle();
        // Escape from the target goes back to the action choice. From a skill's target it goes
        // back to the skill list, and once more to the actions. A plain attack afterwards still
        // does 7.
        Keys(Space, Escape);
        Assert.Equal("Tour 1\nChoisir une action pour Chrom.", Text("battleText"));
        Assert.False(Shown("cursorEnemy1"));
        Assert.True(Shown("cursorChrom"));
        Keys(Down, Space, Space, Escape);
        Assert.False(Shown("cursorEnemy1"));
        Assert.True(Shown("nameSkill1"));
        Keys(Escape);
        Assert.False(Shown("nameSkill1"));
        Assert.Equal("Chrom", Text("infoHeroName"));
        Keys(Up, Space, Space);
        Assert.Equal("Chrom attaque Sanglier et lui inflige 7 points de dommages !", Text("battleText"));
    }

    [Fact]
    public void FoodHealsUpToTheMaximumAndIsRefusedAtFullHealthThenTheErrorFades()
    {
        NewGame();
        OpenMenuEntry(0);
        // Eating from 40 reaches the cap of 50. A second apple at full health is refused with an
        // error and kept, so one of the two is left, and the error is gone after 2.5 seconds.
        Keys(Space, Space, Space);
        Assert.Equal(50, Stats.warriorPV);
        Keys(Space, Space, Space);
        Assert.True(Shown("errorUselessText"));
        Assert.Equal(50, Stats.warriorPV);
        Assert.Single(Inventory.FindAll(item => item == World.Pomme));
        Run(2.5f);
        Assert.False(Shown("errorUselessText"));
    }

    [Fact]
    public void EquippingAddsBonusesSwapsThePieceBackAndRefusesTheWrongHero()
    {
        NewGame();
        // The axe is added so that a worn weapon can be swapped later.
        Inventory.Add(World.Hache);
        OpenMenuEntry(0);
        // Tab reaches the armour list, where three Spaces put on the helmet: armour bonus 2,
        // maximum 50 + 5 and PV 40 + 5.
        Keys(Tab, Space, Space, Space);
        Assert.Equal(World.Casque, Stats.warriorCasque);
        Assert.Equal(2, Stats.warriorBonusArmor);
        Assert.Equal(55, Stats.warriorMaxPV + Stats.warriorBonusMaxPV);
        Assert.Equal(45, Stats.warriorPV);
        Assert.Equal("Amulette de Nynor", Text("itemsListText"));
        // The amulet is refused for this hero. It stays in the inventory and the slot stays empty.
        Keys(Space, Space, Space);
        Assert.True(Shown("errorStuffText"));
        Assert.Null(Stats.warriorAmulette);
        Assert.Contains(World.Amulette, Inventory);
        // After backing out, Tab reaches the weapons and the sword is worn with a strength bonus
        // of 1. Wearing the axe replaces that with 2, not 3, and puts the sword back in the list.
        Keys(Escape, Escape, Tab, Space, Space, Space);
        Assert.Equal(World.Epee, Stats.warriorArme);
        Assert.Equal(1, Stats.warriorBonusStrength);
        Keys(Space, Space, Space);
        Assert.Equal(World.Hache, Stats.warriorArme);
        Assert.Equal(2, Stats.warriorBonusStrength);
        Assert.Equal("Epée courte", Text("itemsListText"));
    }

    // Twelve more items of the type, so that a list of thirteen or more scrolls.
    static void AddTwelve(ObjectInventory.Type type, int firstId)
    {
        // Each added item gets its own id counting up from firstId, and heals 1 when eaten.
        for (int i = 0; i < 12; i++)
        {
            Inventory.Add(World.Item(type + " " + i, firstId + i, type, ""));
            Inventory[Inventory.Count - 1].GetComponent<ObjectInventory>().foodValue = 1;
        }
    }

    /// <summary>
    /// Twelve Downs from the top reach the thirteenth row.
    /// </summary>
    static void DownTwelve() => Keys(Enumerable.Repeat(Down, 12).ToArray());

    [Fact]
    public void AScrolledListIsShownFromItsTopWhenItsCursorGoesBackToTheTop()
    {
        NewGame();
        // The food list holds Pomme x2, Clé rouillée and twelve more. The thirteenth row scrolls
        // it by one, so it is shown from its second row.
        AddTwelve(ObjectInventory.Type.Object, 100);
        AddTwelve(ObjectInventory.Type.Weapon, 200);
        AddTwelve(ObjectInventory.Type.Craft, 300);
        OpenMenuEntry(0);
        DownTwelve();
        Assert.StartsWith("Clé rouillée", Text("itemsListText"));
        // Eating that item heals 1, from 40 to 41, and the list is shown from its top again.
        Keys(Space, Space, Space);
        Assert.Equal(41, Stats.warriorPV);
        Assert.StartsWith("Pomme x2", Text("itemsListText"));
        DownTwelve();
        // Leaving the list and reopening it starts from the top, even after scrolling down.
        Keys(Escape, Space);
        Assert.StartsWith("Pomme x2", Text("itemsListText"));
        // In the weapon list, the sword comes first, so the thirteenth row is Weapon 11. Once
        // worn, it leaves the list, which shows from the sword at its top.
        Keys(Tab, Tab);
        DownTwelve();
        Keys(Space, Space, Space);
        Assert.Equal("Weapon 11", Stats.warriorArme.name);
        Assert.StartsWith("Epée courte", Text("itemsListText"));

        Keys(Escape, Escape);
        // In the craft list the four craft items come first, so the thirteenth row scrolls it by
        // one, to Cristal. Two Tabs show it from Plume again.
        OpenMenuEntry(3);
        DownTwelve();
        Assert.StartsWith("Cristal", Text("itemsListText"));
        Keys(Tab, Tab);
        Assert.StartsWith("Plume", Text("itemsListText"));
    }

    [Fact]
    public void AnItemThatCannotBeUsedGivesAnError()
    {
        NewGame();
        OpenMenuEntry(0);
        // The key cannot be used, so an error shows and no hero choice opens.
        Keys(Down, Space);
        Assert.True(Shown("errorObjectText"));
        Assert.False(Shown("panelSelectItems"));
    }

    [Fact]
    public void EscapeStepsBackThroughTheInventoryThenClosesItThenTheMenu()
    {
        NewGame();
        OpenMenuEntry(0);
        // Selecting and using an item opens the hero choice. Each Escape then closes one level:
        // the hero cursor, the choice panel, the inventory and the menu. After that the hero can
        // move.
        Keys(Space, Space, Escape);
        Assert.False(Shown("curseur héros 1"));
        Assert.True(Shown("panelSelectItems"));
        Keys(Escape);
        Assert.False(Shown("panelSelectItems"));
        Assert.True(Shown("Inventaire"));
        Keys(Escape);
        Assert.False(Shown("Inventaire"));
        Assert.True(Shown("Menu"));
        Keys(Escape);
        Assert.False(Shown("Menu"));
        Assert.True(Hero.GetComponent<Movements>().canMove);
    }

    [Fact]
    public void TheRecipeIsFoundInAnyOrderAndDroppedItemsComeBack()
    {
        NewGame();
        OpenMenuEntry(3);
        // Racine is picked first, yet the recipe is still found. After leaving the validation,
        // Escape closes the craft panel, all ten entries are back in the inventory, and the skill
        // stays locked.
        Keys(Down, Down, Space, Down, Space, Space);
        Assert.Equal("Tourbillon", Text("resultTitle"));
        Keys(Escape);
        Assert.False(Shown("panelValidate"));
        Keys(Space);
        Assert.Equal("Caillou\nRacine", Text("itemsListText"));
        Keys(Escape);
        Assert.False(Shown("Artisanat"));
        Assert.Equal(10, Inventory.Count);
        Assert.False(Skills.WarriorSkillsUnlocked[2]);

        // Reopening the craft entry, picks that make no recipe open no validation panel, and only
        // Cristal is left in the list.
        Keys(Space, Space, Space, Down, Space);
        Assert.False(Shown("panelValidate"));
        Assert.True(Shown("curseur case 1"));
        Assert.Equal("Cristal", Text("itemsListText"));
    }

    [Fact]
    public void ASkillNeedsTheHerosLevelAndStopsAtItsMaximum()
    {
        NewGame();
        OpenMenuEntry(2);
        // Cri de guerre needs a higher hero level, so an error shows and the point stays. At
        // Pourfendre's maximum, Space changes nothing and shows no points error either.
        Keys(Down, Space);
        Assert.True(Shown("errorLevelText"));
        Assert.Equal(0, Skills.WarriorSkillsLevel[1]);
        Assert.Equal(1, Skills.WarriorPoints);
        Skills.WarriorSkillsLevel[0] = 2;
        Keys(Up, Space);
        Assert.Equal(2, Skills.WarriorSkillsLevel[0]);
        Assert.Equal(1, Skills.WarriorPoints);
        Assert.False(Shown("errorPointsText"));
    }
}
