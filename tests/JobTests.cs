/*
 * Plays each job of the game through Play's key helpers and checks what a player would see: the
 * names of shown objects, UI texts, sprite names, positions, the loaded level and the music. Each
 * test is a new run; most start with NewGame, which is Space on the title. Every key is held for
 * one frame and followed by a second of play, so each assertion reads a settled world. Positions
 * move by 0.25 a step, so one arrow from (-1, -0.5) lands on (-0.75, -0.5).
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// One test a job of shared/JOBS.md, played from the title screen as the example plays it.
public class JobTests : Play
{
    [Fact]
    public void TitleNewGameSpawnsTheHeroInHisRoomFacingRight()
    {
        // Down then Up on the title brings the cursor back to the new game choice, which Space
        // then takes.
        Keys(Down, Up);
        Assert.True(Shown("curseur nouvelle partie"));
        NewGame();
        Assert.False(Shown("Titre"));
        Assert.Equal("ChambreHeros", Application.loadedLevelName);
        Assert.Equal(At(-1, -0.5f), Hero.transform.position);
        Assert.Equal("Chrom IdleDroite", Sprite);
    }

    [Fact]
    public void AnArrowMovesOneStepWithTheWalkSpritesAndTheCameraFollows()
    {
        NewGame();
        // The key is released after the first frame, so the sixty frames hold a single step and
        // its walk cycle.
        Engine.Press(Right);
        List<string> sprites = new List<string>();
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame(World.Step);
            Engine.Release(Right);
            // A sprite is added only when it changes, so the four expected names are standing, two
            // walk frames and standing again.
            if (sprites.Count == 0 || sprites[sprites.Count - 1] != Sprite) sprites.Add(Sprite);
        }
        Assert.Equal(At(-0.75f, -0.5f), Hero.transform.position);
        Assert.Equal(new[] { "Chrom IdleDroite", "Chrom Droite1", "Chrom Droite2", "Chrom IdleDroite" }, sprites.ToArray());
        // The camera follows the hero's x and y and keeps z at -10.
        Assert.Equal(new Vector3(-0.75f, -0.5f, -10), GameObject.Find("Main Camera").transform.position);
    }

    [Fact]
    public void TalkingShowsEachLineWithItsSpeakerThenTheSecondSentence()
    {
        NewGame();
        // Left does not move the hero here. Space then talks to the one he faces, whose first line
        // shows with her name and portrait.
        Keys(Left, Space);
        Assert.Equal("Bonjour Chrom, bien dormi ?", Text("text"));
        Assert.Equal("Maman", Text("namePNJ"));
        Assert.Equal("Portrait Maman", GameObject.Find("imagePNJ").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Keys(Space);
        // The reply is the hero's, so his name shows and the portrait is hidden.
        Assert.Equal("Oui maman, je suis prêt pour l'aventure !", Text("text"));
        Assert.Equal("Chrom", Text("namePlayer"));
        Assert.False(Shown("imagePNJ"));
        // Two more presses end the talk and give movement back. Talking again gives the second
        // sentence.
        Keys(Space, Space);
        Assert.False(Shown("dialogue"));
        Assert.True(Hero.GetComponent<Movements>().canMove);
        Keys(Space);
        Assert.Equal("Reviens vite, mon fils.", Text("text"));
        Keys(Space);
        Assert.False(Shown("dialogue"));

        // Spawning the hero in the corridor and running a second shows the line said on entering
        // it.
        Control.SpawnHero(At(1, -0.5f), 1, "Couloir");
        Run(1f);
        Assert.Equal("Chrom entre dans le couloir de la maison.", Text("text"));
    }

    [Fact]
    public void TheWalkingCharacterWaitsForTheHeroInItsWayAndTalks()
    {
        NewGame();
        // Three steps take the hero from -1 to -0.25. Once the walker reaches (0, -0.5) and moves
        // on, one more step puts the hero on its route.
        Keys(Right, Right, Right);
        Until(() => Tomek.position == At(0, -0.5f));
        Engine.Frame(World.Step);
        Keys(Right);
        Until(() => Shown("dialogue"));
        Assert.Equal("Oh, Chrom ! Tu es sur mon chemin.", Text("text"));
        // The walker stops at (0, -0.75), short of the hero, and talks. It stays there while he is
        // in its way, and once he steps back it resumes its route: up, down to -1 and up again.
        Assert.Equal(At(0, -0.75f), Tomek.position);
        Keys(Space, Space);
        Assert.False(Shown("dialogue"));
        Run(2f);
        Assert.Equal(At(0, -0.75f), Tomek.position);
        Keys(Left);
        Until(() => Tomek.position == At(0, -0.5f));
        Until(() => Tomek.position == At(0, -1));
        Until(() => Tomek.position == At(0, -0.5f));

        // One that does not talk waits too, then takes the same step: its route does not drift.
        Tomek.GetComponent<PNJMoving>().isDialogue = false;
        // With its talk turned off, the same wait happens without a dialogue. It holds at (0,
        // -0.75) for a second and still returns to (0, -0.5) once the way is free.
        Engine.Frame(World.Step);
        Keys(Right);
        Until(() => Tomek.position == At(0, -0.75f));
        Run(1f);
        Assert.Equal(At(0, -0.75f), Tomek.position);
        Keys(Left);
        Until(() => Tomek.position == At(0, -0.5f));
    }

    [Fact]
    public void AnOpenDoorLeadsToItsSceneAndBack()
    {
        NewGame();
        // Three steps and Down go through the open door. The corridor loads with the hero at (1,
        // -0.5) facing right, and time runs at its normal scale.
        Keys(Right, Right, Right, Down);
        Assert.Equal("Couloir", Application.loadedLevelName);
        Assert.Equal(At(1, -0.5f), Hero.transform.position);
        Assert.Equal("Chrom IdleDroite", Sprite);
        Assert.Equal(1f, Time.timeScale);
        // Two Spaces clear the corridor's entry line. Left goes back through the door to the room,
        // where the hero stands at (-0.25, -0.5) facing up.
        Keys(Space, Space, Left);
        Assert.Equal("ChambreHeros", Application.loadedLevelName);
        Assert.Equal(At(-0.25f, -0.5f), Hero.transform.position);
        Assert.Equal("Chrom IdleHaut", Sprite);
    }

    [Fact]
    public void LootingSaysTheSentenceThenTakesTheWeapon()
    {
        NewGame();
        Keys(Right, Up, Space);
        Assert.Equal("Une hache de bûcheron est posée contre le mur.", Text("text"));
        // The axe reaches the inventory only when the sentence is closed, and its object leaves
        // the scene at the same time.
        Assert.DoesNotContain(World.Hache, Inventory);
        Keys(Space);
        Assert.False(Shown("dialogue"));
        Assert.Contains(World.Hache, Inventory);
        Assert.False(Shown("Hache"));
    }

    [Fact]
    public void ABattleIsFoughtAndWonThenTheMapAndItsMusicReturn()
    {
        NewGame();
        // From (-0.5, -0.5) facing up, Space on the boar opens the battle. Half a second later the
        // map music is off and the battle's own source plays.
        Keys(Right, Right, Up, Space);
        Run(0.5f);
        Assert.True(Shown("Combat"));
        Assert.Null(Music);
        Assert.True(GameObject.Find("Combat").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Tour 1\nChoisir une action pour Chrom.", Text("battleText"));
        // Each turn is Space for Attack and a tap on the target; from the second turn on, three
        // seconds first let the enemy answer. An unarmed blow does 7, so the boar's 24 PV fall
        // within four turns, and the cap of six ends the loop if the battle is never won.
        for (int turn = 0; turn < 6 && Text("battleText") != "Le combat est gagné !"; turn++)
        {
            if (turn > 0) Run(3f);
            Keys(Space);
            Tap(Space, 0.5f);
        }
        Assert.Equal("PV : 0 / 24", Text("hpTextEnemy1"));
        Assert.Equal("Fanfare de victoire", GameObject.Find("Combat").GetComponent<AudioSource>().clip.name);
        Run(2.5f);
        Assert.False(Shown("Combat"));
        // The win clears the first battle flag, and the hero can walk again, to (-0.25, -0.5).
        Assert.False(Control.BattleTab[0]);
        Assert.Equal("Musique de la chambre", Music);
        Keys(Right);
        Assert.Equal(At(-0.25f, -0.5f), Hero.transform.position);
    }

    [Fact]
    public void EscapeOpensTheMenuAndFreezesTheHeroThenClosesPanelAndMenu()
    {
        NewGame();
        // Four Downs reach the help entry. While help is open, Right does not move the hero.
        OpenMenuEntry(4);
        Assert.True(Shown("Aide"));
        Keys(Right);
        Assert.Equal(At(-1, -0.5f), Hero.transform.position);
        // Escape closes the panel back to the menu first, and the menu on the next press. The
        // fifth entry ends the run.
        Keys(Escape);
        Assert.False(Shown("Aide"));
        Assert.True(Shown("Menu"));
        Keys(Escape);
        Assert.False(Shown("Menu"));
        Keys(Right);
        Assert.Equal(At(-0.75f, -0.5f), Hero.transform.position);
        OpenMenuEntry(5);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void TheInventoryListsByCategoryAndFoodHeals()
    {
        NewGame();
        OpenMenuEntry(0);
        // The two apples share one line as x2. The description adds the healing of the selected
        // apple.
        Assert.Equal("Pomme x2\nClé rouillée", Text("itemsListText"));
        Assert.Equal("Une pomme bien juteuse.\n\nSoigne 15 PV", Text("descriptionText"));
        Keys(Tab);
        Assert.Equal("Armures", Text("categoryText"));
        Assert.Equal("Casque de fer\nAmulette de Nynor", Text("itemsListText"));
        // Two Tabs from the armour list come back to the food list. Three Spaces eat an apple: it
        // heals 15, but the hero's 40 PV stop at the cap of 50, and one apple is left.
        Keys(Tab, Tab, Space, Space, Space);
        Assert.Equal(50, Stats.warriorPV);
        Assert.Equal("Pomme\nClé rouillée", Text("itemsListText"));
    }

    [Fact]
    public void TheHeroesPanelShowsStatsBonusesAndWhatIsWorn()
    {
        NewGame();
        // The helmet and its bonus are set directly, so the panel splits the armour into its base
        // of 3 and the bonus of 2.
        Stats.warriorCasque = World.Casque;
        Stats.warriorBonusArmor = 2;
        OpenMenuEntry(1);
        Assert.Equal("Chrom", Text("tabText"));
        Assert.Contains("Armure : 5 (3 + 2)", Text("statsText"));
        Assert.Equal("Casque de fer\n\nArmure : +2\nPV : +5", Text("stuffText"));
        // Down moves to the next slot, which is empty. Tab to another hero shows an error.
        Keys(Down);
        Assert.Equal("Pas d'équipement équipé à cet emplacement.", Text("stuffText"));
        Keys(Tab);
        Assert.True(Shown("errorCharacterText"));
    }

    [Fact]
    public void ASkillPointRaisesTheSkill()
    {
        NewGame();
        // One point raises Pourfendre from 1 to its maximum of 2 and leaves none, so the second
        // try shows the points error.
        OpenMenuEntry(2);
        Assert.Equal("Pourfendre\nCri de guerre", Text("itemsListText"));
        Assert.Equal("Frappe puissante :\n+5 dégâts.", Text("descriptionText"));
        Assert.Equal("Niveau : 1/2", Text("levelText"));
        Keys(Space);
        Assert.Equal(2, Skills.WarriorSkillsLevel[0]);
        Assert.Equal(0, Skills.WarriorPoints);
        Assert.Equal("La compétence est au niveau maximum.", Text("descriptionNextLevelText"));
        Keys(Space);
        Assert.True(Shown("errorPointsText"));
    }

    [Fact]
    public void ThreeCraftItemsMakeTheirRecipeWhichUnlocksTheSkill()
    {
        NewGame();
        OpenMenuEntry(3);
        Assert.Equal("Plume\nCristal\nRacine\nCaillou", Text("itemsListText"));
        // The first three items, taken in list order, make the recipe for Tourbillon. Validating
        // unlocks the third warrior skill and leaves only Caillou in the list.
        Keys(Space, Space, Space);
        Assert.True(Shown("panelValidate"));
        Assert.Equal("Tourbillon", Text("resultTitle"));
        Keys(Space);
        Assert.True(Skills.WarriorSkillsUnlocked[2]);
        Assert.Equal("Caillou", Text("itemsListText"));
        // Escape and Up move to the skills entry, where the new skill is listed.
        Keys(Escape, Up, Space);
        Assert.Equal("Pourfendre\nCri de guerre\nTourbillon", Text("itemsListText"));
    }

    [Fact]
    public void ASavedGameIsLoadedInALaterRun()
    {
        NewGame();
        // Two steps put the hero at (-0.5, -0.5) before the save point saves. Restart builds a new
        // run on the same PlayerPrefs file, and loading brings back the level, the position and
        // the facing.
        Keys(Right, Right);
        new GameObject("Point de sauvegarde").AddComponent<SavePoint>().LandSaveGame();
        Restart();
        Control.LoadGame();
        Run(0.5f);
        Assert.Equal("ChambreHeros", Application.loadedLevelName);
        Assert.Equal(At(-0.5f, -0.5f), Hero.transform.position);
        Assert.Equal("Chrom IdleDroite", Sprite);
    }

    [Fact]
    public void EachSceneCameraStartsOrStopsItsMusic()
    {
        // The title plays no music. The room starts its own, and the corridor's camera stops it.
        Assert.Null(Music);
        NewGame();
        Assert.Equal("Musique de la chambre", Music);
        Control.SpawnHero(At(1, -0.5f), 1, "Couloir");
        Run(0.5f);
        Assert.Null(Music);
    }

    [Fact]
    public void TheSpaceCounterCountsAndIsKeptAcrossRuns()
    {
        NewGame();
        // The counter shows 3: the new game's Space plus the two pressed here. One frame runs
        // after Application.Quit so that the end of frame, where a quit request saves PlayerPrefs,
        // happens before Restart reads the file again.
        Keys(Space, Space);
        Assert.Equal("3", Text("Compteur Espace"));
        Application.Quit();
        Engine.Frame(World.Step);
        Restart();
        Assert.Equal("3", Text("Compteur Espace"));
    }
}
