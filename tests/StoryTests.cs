/*
 * Drives the story event scripts of the forge, the village and the living room through levels
 * built inside each test. Enter registers a builder that adds a camera and the test's objects,
 * then spawns the hero into that level and lets half a second pass. Tests move a sequence to its
 * next part by setting GameControl flags and dialogue table entries by hand. They then read back
 * which objects are shown or hidden, the texts, the inventory and whether the hero can move.
 */
using System;
using UnityEngine;
using Xunit;

// Each story event runs its sequence once the objects that it finds or holds are in its scene.
// No level of the example holds them: each test builds its own, with the example's builders.
public class StoryTests : Play
{
    /// <summary>
    /// A bare named object at (x, y) with a tag, built by the example's World.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged") => World.Obj(name, null, tag, x, y);

    /// <summary>
    /// A walker with a sprite and a one-step route, with its speed and onStart passed in.
    /// </summary>
    static PNJMoving Walker(string name, float x, float y, int step, bool onStart, float speed = 1)
    {
        GameObject go = Obj(name, x, y);
        go.AddComponent<SpriteRenderer>();
        PNJMoving walk = go.AddComponent<PNJMoving>();
        walk.path = new[] { step };
        walk.speed = speed;
        walk.onStart = onStart;
        return walk;
    }

    /// <summary>
    /// Hidden objects are still held by the test and by the event scripts, which show them later in
    /// their sequence.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static void Enter(string level, Action build)
    {
        // Assigning by name replaces any earlier builder of the same level, so the salon test can
        // enter its level twice.
        Engine.Levels[level] = () =>
        {
            World.Camera(null, false);
            build();
        };
        // The engine builds a requested level at the end of a frame and starts its scripts on the
        // next, so half a second lets them run.
        Control.SpawnHero(At(0, 0), 1, level);
        Run(0.5f);
    }

    static void SpaceUntil(Func<bool> done)
    {
        // At most ten Spaces of one second each, after which the condition must hold.
        for (int i = 0; i < 10 && !done(); i++) Keys(Space);
        Assert.True(done());
    }

    [Fact]
    public void ForgeEventsRunTheirSequence()
    {
        NewGame();
        GameObject tomekSecond = null, reward = null, exit = null;
        Enter("Forge", () =>
        {
            // The first Tomek is slow, at speed 0.2, and walks off after the greeting. The second
            // Tomek and the reward line start hidden for the event to show.
            Walker("Tomek", 1, 1, 1, false, 0.2f);
            Obj("Hache"); Obj("Epée"); Obj("Bouclier");
            exit = Obj("Exit");
            exit.AddComponent<Conditions>();
            PNJMoving second = Walker("Tomek second", 2, 1, 3, true);
            World.Talk(second.gameObject, 8, "", "Tomek: Voici un plastron et une pomme.");
            tomekSecond = Hidden(second.gameObject);
            reward = Obj("Récompense");
            // isPlayedOnStart makes a talk begin by itself: the forge greeting appears on
            // entering, and the reward line once its object is shown.
            World.Talk(reward, 9, "", "Narrateur: Chrom reçoit un plastron et une pomme.").isPlayedOnStart = true;
            Hidden(reward);
            GameObject forge = Obj("Forge");
            World.Talk(forge, 5, "", "Tomek: Bienvenue à la forge !").isPlayedOnStart = true;
            ForgeEvents events = forge.AddComponent<ForgeEvents>();
            events.tomeksecondGO = tomekSecond;
            events.plastron = World.Casque;
            events.item = World.Pomme;
            events.itemTextReward = reward;
        });
        // Closing the greeting hides the weapons and freezes the hero until the first Tomek has
        // left.
        Assert.Equal("Bienvenue à la forge !", Text("text"));
        Keys(Space);
        Assert.False(Shown("Hache"));
        Assert.False(Hero.GetComponent<Movements>().canMove);
        Until(() => !Shown("Tomek"));
        Assert.True(Hero.GetComponent<Movements>().canMove);

        // Wearing the sword and the amulet meets the exit's conditions and ends the first part.
        Stats.warriorArme = World.Epee;
        Stats.warriorSecondItem = World.Amulette;
        Run(0.1f);
        Assert.True(exit.GetComponent<Conditions>().areConditionsOK);
        Assert.True(Control.forgeEventsOver);

        // Clearing one entry of the dialogue table starts the second part. The second Tomek
        // appears while the hero is frozen and gives the helmet set as the plastron. The narrator
        // then speaks the reward line until the part is over.
        Control.dialogueTab[7] = false;
        Run(0.1f);
        Assert.True(tomekSecond.activeInHierarchy);
        Assert.False(Hero.GetComponent<Movements>().canMove);
        Until(() => Shown("dialogue"));
        Assert.Equal("Voici un plastron et une pomme.", Text("text"));
        Assert.Contains(World.Casque, Inventory);
        SpaceUntil(() => Shown("Récompense"));
        Assert.True(Control.isAuthorTalking);
        Assert.Equal("Chrom reçoit un plastron et une pomme.", Text("text"));
        SpaceUntil(() => Control.forgeSecondEventsOver);
        Assert.False(Control.isAuthorTalking);
    }

    [Fact]
    public void VillageEventsRunTheirSequence()
    {
        NewGame();
        // Entry 6 of the dialogue table is cleared before entering. On entering, the villager with
        // the item is shown and a third apple is already in the inventory.
        Control.dialogueTab[6] = false;
        GameObject villagerItem = null, villagerReward = null, ancien = null, sanglier = null;
        GameObject[] doorPaths = new GameObject[3];
        PNJMoving villager = null;
        Enter("Village", () =>
        {
            sanglier = Hidden(Obj("Sanglier", 3, 0));
            GameObject tomek = Hidden(Obj("Tomek", 3, 1));
            villager = Walker("Villageois", 3, -1, 2, false);
            Hidden(villager.gameObject);
            ancien = Hidden(Obj("Ancien", 4, 0));
            villagerItem = Obj("Villageois à l'objet", 5, 0);
            World.Talk(villagerItem, 9, "Merci encore !", "Villageois: Tiens, prends ceci.");
            Hidden(villagerItem);
            villagerReward = Obj("Récompense du villageois");
            World.Talk(villagerReward, 11, "", "Narrateur: Chrom reçoit une pomme.").isPlayedOnStart = true;
            Hidden(villagerReward);
            GameObject battle = Obj("Combat du village");
            battle.AddComponent<BeginBattle>().enemiesID.Add(0);
            GameObject secondDialogue = Obj("Discours de l'ancien");
            World.Talk(secondDialogue, 4, "", "Ancien: Merci, Chrom, le village est sauvé.");
            GameObject door = Obj("Porte du village");
            Door d = door.AddComponent<Door>();
            d.scene = "ChambreHeros";
            d.newPos = At(-1, -0.5f);
            d.orientationPlayer = 1;
            for (int i = 0; i < 3; i++) (doorPaths[i] = Obj("Chemin " + i)).AddComponent<Conditions>();

            GameObject village = Obj("Village");
            World.Talk(village, 10, "", "Tomek: Le sanglier attaque le village !", "Chrom: Je m'en occupe.");
            VillageEvents events = village.AddComponent<VillageEvents>();
            events.sanglier = sanglier; events.tomek = tomek; events.ancien = ancien;
            events.villageois = villager.gameObject; events.villageoisItem = villagerItem;
            events.villageoisItemReward = villagerReward; events.itemLootVillageois = World.Pomme;
            events.battle = battle; events.secondDialogue = secondDialogue; events.door = door;
            events.doorPath1 = doorPaths[0]; events.doorPath2 = doorPaths[1]; events.doorPath3 = doorPaths[2];
        });
        Assert.True(villagerItem.activeInHierarchy);
        Assert.Equal(3, Inventory.FindAll(item => item == World.Pomme).Count);

        // Ending the villager's talk plays the narrated reward. With the second forge part marked
        // over, closing it opens the paths after the village and meets each door path's
        // conditions.
        villagerItem.GetComponent<PNJ>().dialogueOver = true;
        Run(0.1f);
        Assert.True(Control.isAuthorTalking);
        Assert.Equal("Chrom reçoit une pomme.", Text("text"));
        Control.forgeSecondEventsOver = true;
        Keys(Space);
        Assert.False(Control.isAuthorTalking);
        Assert.True(Control.pathAfterVillageOkForSalonHeros);
        Assert.All(doorPaths, path => Assert.True(path.GetComponent<Conditions>().areConditionsOK));

        // Clearing entry 3 shows the boar and the walking villager and plays the alert. Its two
        // lines lead into the battle, and the boar's object is destroyed.
        Control.dialogueTab[3] = false;
        Run(0.1f);
        Assert.True(sanglier.activeInHierarchy);
        Assert.True(villager.gameObject.activeInHierarchy);
        Assert.Equal("Le sanglier attaque le village !", Text("text"));
        Keys(Space, Space);
        Assert.True(Shown("Combat"));
        Assert.True(sanglier == null);
        Run(1f);
        // Attack turns go on until the elder appears after the win, at most six. The win also sets
        // the villager's onStart.
        for (int turn = 0; turn < 6 && !ancien.activeInHierarchy; turn++)
        {
            Keys(Space);
            Tap(Space, 3.5f);
        }
        Assert.True(ancien.activeInHierarchy);
        Assert.True(villager.onStart);
        // When the battle screen closes, the elder's speech plays. Its end takes the hero through
        // the village door to his room at the door's position, and marks the village events over.
        Until(() => !Shown("Combat"));
        Assert.Equal("Merci, Chrom, le village est sauvé.", Text("text"));
        SpaceUntil(() => Application.loadedLevelName == "ChambreHeros");
        Assert.True(Control.villagesEventsOver);
        Assert.Equal(At(-1, -0.5f), Hero.transform.position);
    }

    [Fact]
    public void SalonHerosEventsRunTheirSequence()
    {
        NewGame();
        // With the village marked over, entering swaps the mother for her returning self and adds
        // an apple and an amulet.
        Control.villagesEventsOver = true;
        Action build = () =>
        {
            GameObject maman = World.Obj("Maman", null, "PNJ", 0.25f, 0);
            World.Talk(maman, 1, "Bonjour mon fils.");
            GameObject mamanSecond = World.Obj("Maman au retour", null, "PNJ", 0.25f, 0);
            World.Talk(mamanSecond, 3, "Repose-toi bien.", "Maman: Tu as sauvé le village ! Prends ceci.");
            Hidden(mamanSecond);
            GameObject reward = Obj("Récompense du salon");
            World.Talk(reward, 12, "", "Narrateur: Chrom reçoit une pomme et une amulette.").isPlayedOnStart = true;
            Hidden(reward);
            SalonHerosEvents events = Obj("Salon").AddComponent<SalonHerosEvents>();
            events.maman = maman; events.mamanSecond = mamanSecond;
            events.item = World.Pomme; events.amulette = World.Amulette; events.itemRewardText = reward;
        };
        Enter("Salon", build);
        Assert.False(Shown("Maman"));
        Assert.True(Shown("Maman au retour"));
        Assert.True(Control.salonHerosEventsOver);
        Assert.Equal(3, Inventory.FindAll(item => item == World.Pomme).Count);
        Assert.Equal(2, Inventory.FindAll(item => item == World.Amulette).Count);

        // Talking to the returning mother, then closing her line, plays the narrated reward.
        Keys(Space);
        Assert.Equal("Tu as sauvé le village ! Prends ceci.", Text("text"));
        Keys(Space);
        Run(0.1f);
        Assert.True(Control.isAuthorTalking);
        Assert.Equal("Chrom reçoit une pomme et une amulette.", Text("text"));
        Keys(Space);
        Assert.False(Control.isAuthorTalking);

        // Entering again with the same builder swaps the mothers again but gives no second reward:
        // the apples stay at three.
        Enter("Salon", build);
        Assert.False(Shown("Maman"));
        Assert.True(Shown("Maman au retour"));
        Assert.Equal(3, Inventory.FindAll(item => item == World.Pomme).Count);
    }
}
