using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// What the game's scenes and assets would hold in the Unity editor, built in code for the engine stand-in:
// the levels SceneIntro, ChambreHeros and Couloir, the player prefab, the items, skills, recipe and enemy.
public static class World
{
    /// <summary>
    /// Length of one frame in seconds, 1/60 ≈ 0.0167. Start runs exactly one frame of this length
    /// after loading SceneIntro.
    /// </summary>
    public const float Step = 1f / 60f;

    /// <summary>
    /// MakeAssets sets these fields and the level builders read them, so MakeAssets must run before
    /// any level is built.
    /// </summary>
    public static GameObject Player, Pomme, Epee, Casque, Amulette, Cle, Plume, Cristal, Racine, Caillou, Hache;
    public static GameObject Recette, Pourfendre, CriDeGuerre, Tourbillon, Sanglier;

    // A new run of the game: an empty world, the PlayerPrefs file read, SceneIntro loaded.
    public static void Start(string prefsFile)
    {
        // Reset comes before MakeAssets so that the new assets are made in the emptied world.
        Engine.Reset(prefsFile);
        MakeAssets();
        // Levels are registered before LoadLevel asks for one. The keys are the names a Door's
        // scene field uses, such as "Couloir".
        Engine.Levels["SceneIntro"] = SceneIntro;
        Engine.Levels["ChambreHeros"] = ChambreHeros;
        Engine.Levels["Couloir"] = Couloir;
        Application.LoadLevel("SceneIntro");
        Engine.Frame(Step);
    }

    static void MakeAssets()
    {
        Player = Engine.Asset("Player");
        Player.tag = "Player";
        Player.AddComponent<SpriteRenderer>();
        Sprites(Player.AddComponent<Movements>(), "Chrom");
        Player.AddComponent<IsObstacle>();
        Player.AddComponent<ExitMap>();

        // descriptionEffect holds one text per level from 0 to levelMax, the first for a skill not
        // yet learnt. Pourfendre has levelMax 2 and so three texts. The ids 0, 1 and 2 are the
        // skills' slots.
        Pourfendre = Skill("Pourfendre", 0, 1, 5, 2, new[] { "Non apprise.", "Frappe puissante :\\+5 dégâts.", "Frappe puissante :\\+7 dégâts." }, "Niveau 2 : +7 dégâts.");
        CriDeGuerre = Skill("Cri de guerre", 1, 5, 4, 1, new[] { "Non apprise.", "Chrom crie et augmente sa force." }, "");
        Tourbillon = Skill("Tourbillon", 2, 1, 8, 1, new[] { "Non apprise.", "Chrom tournoie et frappe tous les ennemis." }, "");
        // Skill does not set isFromCraft, so it is set here, after the call.
        Tourbillon.GetComponent<Skill>().isFromCraft = true;

        Recette = Engine.Asset("Recette Tourbillon");
        SkillCraft recipe = Recette.AddComponent<SkillCraft>();
        recipe.SkillName = "Tourbillon";
        recipe.description = "Chrom tournoie et frappe tous les ennemis.";
        // 5, 6 and 7 are the OBJid values of Plume, Cristal and Racine. recipe.id 2 matches
        // Tourbillon's skill id.
        recipe.craftingID = new[] { 5, 6, 7 };
        recipe.sprite = new Sprite("Icône Tourbillon");
        recipe.id = 2;
        recipe.whichHero = 0;

        Pomme = Item("Pomme", 0, ObjectInventory.Type.Object, "Une pomme bien juteuse.", "Soigne 15 PV");
        Pomme.GetComponent<ObjectInventory>().foodValue = 15;
        Epee = Item("Epée courte", 1, ObjectInventory.Type.Weapon, "Une épée pour Chrom.", "Dégâts : 4", "Force : +1");
        Epee.GetComponent<ObjectInventory>().dmgValue = 4;
        Epee.GetComponent<ObjectInventory>().strengthValue = 1;
        Casque = Item("Casque de fer", 2, ObjectInventory.Type.Armor, "Un casque solide.", "Armure : +2", "PV : +5");
        // Item gives every item the Arme stuff type, so armour pieces overwrite it after the call.
        Casque.GetComponent<ObjectInventory>().OBJStuffType = ObjectInventory.StuffType.Casque;
        Casque.GetComponent<ObjectInventory>().armorValue = 2;
        Casque.GetComponent<ObjectInventory>().pvValue = 5;
        Amulette = Item("Amulette de Nynor", 3, ObjectInventory.Type.Armor, "Une amulette d'elfe.", "Magie : +3");
        Amulette.GetComponent<ObjectInventory>().OBJStuffType = ObjectInventory.StuffType.Amulette;
        Amulette.GetComponent<ObjectInventory>().heroType = ObjectInventory.HeroesType.ELf;
        Amulette.GetComponent<ObjectInventory>().magicPowerValue = 3;
        Cle = Item("Clé rouillée", 4, ObjectInventory.Type.Object, "Une vieille clé.");
        // This must come after Item, which sets canInteract to true.
        Cle.GetComponent<ObjectInventory>().canInteract = false;
        Plume = Item("Plume", 5, ObjectInventory.Type.Craft, "Une plume légère.");
        Cristal = Item("Cristal", 6, ObjectInventory.Type.Craft, "Un cristal bleu.");
        Racine = Item("Racine", 7, ObjectInventory.Type.Craft, "Une racine noueuse.");
        // Caillou is made before Hache but has the higher id. OBJtab in SceneIntro lists items by
        // id, so an item's index there equals its OBJid.
        Caillou = Item("Caillou", 9, ObjectInventory.Type.Craft, "Un simple caillou.");
        Hache = Item("Hache de bûcheron", 8, ObjectInventory.Type.Weapon, "Une lourde hache.", "Dégâts : 6", "Force : +2");
        Hache.GetComponent<ObjectInventory>().dmgValue = 6;
        Hache.GetComponent<ObjectInventory>().strengthValue = 2;
        // Only these three of the four Craft items lead to the recipe. Caillou gets none.
        foreach (GameObject craft in new[] { Plume, Cristal, Racine })
            craft.GetComponent<ObjectInventory>().craftingList.Add(recipe);

        Sanglier = Engine.Asset("Sanglier");
        Enemy boar = Sanglier.AddComponent<Enemy>();
        boar.enemyName = "Sanglier";
        // The boar starts at full health: hpCurr equals hpMax, both 24.
        boar.hpMax = boar.hpCurr = 24;
        boar.rageMax = 2;
        boar.attack = 9;
        boar.armor = 1;
        boar.fire = HeroesStats.MagicResistance.Faible;
        boar.water = HeroesStats.MagicResistance.Neutre;
        boar.thunder = HeroesStats.MagicResistance.Resistant;
    }

    static GameObject Skill(string name, int id, int levelNeeded, int mana, int levelMax, string[] effects, string next)
    {
        GameObject go = Engine.Asset(name);
        Skill s = go.AddComponent<Skill>();
        s.skillName = name;
        s.id = id;
        s.levelNeeded = levelNeeded;
        s.manaCost = mana;
        s.levelMax = levelMax;
        s.descriptionEffect = effects;
        s.descriptionNextLevel = new[] { next };
        return go;
    }

    public static GameObject Item(string name, int id, ObjectInventory.Type type, string description, params string[] stats)
    {
        GameObject go = Engine.Asset(name);
        ObjectInventory o = go.AddComponent<ObjectInventory>();
        o.OBJname = name;
        o.OBJid = id;
        o.OBJType = type;
        // This is the default for every item; Casque and Amulette replace it with their own slot.
        o.OBJStuffType = ObjectInventory.StuffType.Arme;
        o.canInteract = true;
        o.description = description;
        o.statsDescription = stats;
        return go;
    }

    static void SceneIntro()
    {
        GameObject gcGO = Obj("Game Control", null, "GameController");
        GameControl gc = gcGO.AddComponent<GameControl>();
        gc.player = Player;
        // The sizes bound the ids in use: dialogue ids must stay below 13 and battle ids below 4.
        // The levels here use dialogue ids 0, 1, 2 and 4 and battle id 0.
        gc.dialogueTab = new bool[13];
        gc.BattleTab = new bool[4];
        for (int i = 0; i < gc.dialogueTab.Length; i++) gc.dialogueTab[i] = true;
        for (int i = 0; i < gc.BattleTab.Length; i++) gc.BattleTab[i] = true;
        gc.canInteract = true;
        // With a single ally, Tab in the heroes and skills menus shows the one-hero error instead
        // of switching.
        gc.alliesNumber = 1;
        GameInventory inventory = gcGO.AddComponent<GameInventory>();
        // Hache (id 8) comes before Caillou (id 9), so that an OBJtab index equals the OBJid.
        // inventoryList may hold duplicates, and Pomme is listed twice.
        inventory.OBJtab = new[] { Pomme, Epee, Casque, Amulette, Cle, Plume, Cristal, Racine, Hache, Caillou };
        inventory.inventoryList.AddRange(new[] { Pomme, Pomme, Epee, Casque, Amulette, Cle, Plume, Cristal, Racine, Caillou });
        Stats(gcGO.AddComponent<HeroesStats>());
        HeroesSkills skills = gcGO.AddComponent<HeroesSkills>();
        skills.WarriorPoints = 1;
        skills.WarriorList.AddRange(new[] { Pourfendre, CriDeGuerre, Tourbillon });
        // Pourfendre fills skill slot 0 at level 1, and the first two warrior skills start
        // unlocked.
        skills.WarriorTab[0] = skills.WarriorSkillsSelected[0] = Pourfendre;
        skills.WarriorSkillsLevel[0] = 1;
        skills.WarriorSkillsUnlocked[0] = skills.WarriorSkillsUnlocked[1] = true;
        // Index 0 of this table is the Sanglier, which BeginBattle's enemiesID 0 in ChambreHeros
        // refers to.
        gcGO.AddComponent<Bestiary>().OBJtab = new[] { Sanglier };
        gcGO.AddComponent<AudioSource>();

        Transform canvas = Obj("Canvas", null, "Canvas").transform;
        CanvasScript cs = canvas.gameObject.AddComponent<CanvasScript>();
        // Fill must run before the reparenting below, because these fields stay null until Fill
        // creates them.
        Fill(cs);
        foreach (GameObject go in new[] { cs.text, cs.imagePlayer, cs.imagePNJ })
            go.transform.SetParent(cs.dialogue.transform);
        cs.namePlayer.transform.SetParent(cs.imagePlayer.transform);
        cs.namePNJ.transform.SetParent(cs.imagePNJ.transform);

        MenuInGame menu = Obj("Menu", canvas).AddComponent<MenuInGame>();
        menu.gameController = gcGO;
        foreach (string entry in new[] { "Inventaire", "Héros", "Compétences", "Artisanat", "Aide", "Quitter" })
            Label(menu.transform, "entrée " + entry, entry);
        // There are six cursors, one per menu entry, with IDs 1 to 6 in entry order.
        menu.arrows = Arrows(menu, "curseur menu", 6);
        menu.panelInventory = Inventory(gcGO, menu);
        menu.panelHeroes = Heroes(gcGO, menu);
        menu.panelSkills = Skills(gcGO, menu);
        menu.panelCraft = Craft(gcGO, menu);
        menu.panelHelp = Obj("Aide", menu.transform);
        Label(menu.panelHelp.transform, "texte aide", "Flèches : se déplacer ou choisir. Espace : parler, valider. Tab : changer d'onglet. Echap : menu, retour.");
        gc.panelMenu = menu.gameObject;

        gc.panelBattle = BattlePanel(gcGO, canvas);
        gc.panelFade = Obj("Fondu", canvas);
        gc.panelFade.AddComponent<CanvasRenderer>();
        gc.panelFade.AddComponent<FadeDoor>();
        GameObject counter = Obj("Compteur Espace", canvas);
        counter.AddComponent<Text>();
        counter.AddComponent<CounterText>();
        // Panels are hidden only once all their children exist. Error texts are already hidden by
        // Fill.
        Hide(cs.dialogue, gc.panelMenu, gc.panelBattle, gc.panelFade, menu.panelInventory, menu.panelHeroes, menu.panelSkills, menu.panelCraft, menu.panelHelp);

        GameObject title = Obj("Titre", null);
        Label(title.transform, "titre", "Chrom, Nynor et Robin");
        Label(title.transform, "choix nouvelle partie", "Nouvelle partie");
        Label(title.transform, "choix quitter", "Quitter");
        MenuChoice choice = title.AddComponent<MenuChoice>();
        choice.gamecontrol = gcGO;
        choice.panel = title;
        choice.arrowNewGame = Obj("curseur nouvelle partie", title.transform);
        choice.arrowQuitGame = Obj("curseur quitter", title.transform);
        // Only the new-game cursor shows when the title appears.
        Hide(choice.arrowQuitGame);
        Obj("Quit", null).AddComponent<Quit>();
        Camera(null, false);
    }

    static void Stats(HeroesStats s)
    {
        s.warriorLevel = 2; s.warriorPV = 40; s.warriorMaxPV = 50; s.warriorMana = 20; s.warriorMaxMana = 20;
        s.warriorStrength = 8; s.warriorMagicPower = 2; s.warriorArmor = 3;
        s.warriorFireResistance = HeroesStats.MagicResistance.Neutre;
        s.warriorWaterResistance = HeroesStats.MagicResistance.Neutre;
        s.warriorElecResistance = HeroesStats.MagicResistance.Faible;
        s.elfLevel = 2; s.elfPV = 30; s.elfMaxPV = 30; s.elfMana = 35; s.elfMaxMana = 35;
        s.elfStrength = 3; s.elfMagicPower = 9; s.elfArmor = 1;
        s.swordsmanLevel = 2; s.swordsmanPV = 35; s.swordsmanMaxPV = 35; s.swordsmanMana = 15; s.swordsmanMaxMana = 15;
        s.swordsmanStrength = 7; s.swordsmanMagicPower = 1; s.swordsmanArmor = 2;
    }

    static GameObject Inventory(GameObject gc, MenuInGame menu)
    {
        MenuInventory p = Obj("Inventaire", menu.transform).AddComponent<MenuInventory>();
        p.gc = gc;
        p.panelMenu = menu.gameObject;
        // There are three hero cursors, one per hero.
        p.arrows = Arrows(p, "curseur objet", 12);
        p.arrowsHeroes = Arrows(p, "curseur héros", 3);
        Fill(p);
        p.categoryText.GetComponent<Text>().text = "Objets";
        // Hero 1's name is added as a plain label, unlike names 2 and 3, which are filled into
        // fields.
        Label(p.transform, "nom héros 1", "Chrom");
        p.nameHero2.GetComponent<Text>().text = "Nynor";
        p.nameHero3.GetComponent<Text>().text = "Robin";
        p.errorObjectText.GetComponent<Text>().text = "Cet objet ne peut pas être utilisé.";
        p.errorUselessText.GetComponent<Text>().text = "Ce héros a déjà tous ses PV.";
        p.errorStuffText.GetComponent<Text>().text = "Ce héros ne peut pas porter cet équipement.";
        Label(p.panelSelectItems.transform, "choix utiliser", "Utiliser");
        Label(p.panelSelectItems.transform, "choix retour", "Retour");
        p.selectedArrowUp.transform.SetParent(p.panelSelectItems.transform);
        p.selectedArrowDown.transform.SetParent(p.panelSelectItems.transform);
        Hide(p.selectedArrowDown, p.panelSelectItems);
        Hide(p.arrowsHeroes);
        return p.gameObject;
    }

    static GameObject Heroes(GameObject gc, MenuInGame menu)
    {
        MenuHeroes p = Obj("Héros", menu.transform).AddComponent<MenuHeroes>();
        p.gc = gc;
        // Seven cursors match MenuHeroes' maxArrow and its seven equipment slots.
        p.arrows = Arrows(p, "curseur emplacement", 7);
        Fill(p);
        // For example, spriteGuerrier becomes "Portrait Guerrier".
        Sprites(p, "Portrait");
        p.errorCharacterText.GetComponent<Text>().text = "Il n'y a qu'un héros dans l'équipe.";
        return p.gameObject;
    }

    static GameObject Skills(GameObject gc, MenuInGame menu)
    {
        MenuSkills p = Obj("Compétences", menu.transform).AddComponent<MenuSkills>();
        p.gc = gc;
        p.panelMenu = menu.gameObject;
        p.arrows = Arrows(p, "curseur compétence", 12);
        Fill(p);
        Sprites(p, "Portrait");
        p.errorLevelText.GetComponent<Text>().text = "Le niveau du héros est trop bas.";
        p.errorPointsText.GetComponent<Text>().text = "Plus de point de compétence.";
        p.errorCharacterText.GetComponent<Text>().text = "Il n'y a qu'un héros dans l'équipe.";
        return p.gameObject;
    }

    static GameObject Craft(GameObject gc, MenuInGame menu)
    {
        MenuCraft p = Obj("Artisanat", menu.transform).AddComponent<MenuCraft>();
        p.gc = gc;
        p.panelMenu = menu.gameObject;
        p.arrows = Arrows(p, "curseur ingrédient", 12);
        p.arrowsItemsDropped = Arrows(p, "curseur case", 3);
        Fill(p);
        // These objects exist only after Fill, so they are moved under panelValidate here.
        foreach (GameObject go in new[] { p.resultTitle, p.resultDescription, p.resultImage, p.validateArrowUp, p.validateArrowDown })
            go.transform.SetParent(p.panelValidate.transform);
        Label(p.panelValidate.transform, "choix valider", "Valider");
        Label(p.panelValidate.transform, "choix annuler", "Annuler");
        Hide(p.validateArrowDown);
        return p.gameObject;
    }

    static GameObject BattlePanel(GameObject gc, Transform canvas)
    {
        Battle b = Obj("Combat", canvas).AddComponent<Battle>();
        b.gameObject.AddComponent<AudioSource>();
        b.gc = gc;
        b.panelBattle = b.gameObject;
        b.battleClip = new AudioClip("Musique de combat");
        b.victoryClip = new AudioClip("Fanfare de victoire");
        Fill(b);
        Sprites(b, "Chrom");
        Label(b.transform, "choix attaque", "Attaque");
        Label(b.transform, "choix compétence", "Compétence");
        Hide(b.cursorOnSkill, b.cursorChrom, b.cursorEnemy1, b.damageToChrom, b.damageToEnemy1,
            b.selectionSkill1, b.selectionSkill2, b.selectionSkill3, b.selectionSkill4,
            b.nameSkill1, b.nameSkill2, b.nameSkill3, b.nameSkill4);
        return b.gameObject;
    }

    static void ChambreHeros()
    {
        Camera("Musique de la chambre", true);
        // 20 values make 10 wall positions, read as x,y pairs.
        Walls(-1, -0.25f, -0.75f, -0.25f, -0.5f, -0.25f, -0.25f, -0.25f, 0, -0.25f, 0.25f, -0.25f,
            -1, -0.75f, -0.75f, -0.75f, 0.25f, -0.75f, 0.25f, -0.5f);

        Talk(Obj("Maman", null, "PNJ", -1.25f, -0.5f), 1, "Reviens vite, mon fils.",
            "Maman: Bonjour Chrom, bien dormi ?",
            "Chrom: Oui maman, je suis prêt pour l'aventure !",
            "Maman: Alors prends garde au sanglier de l'enclos.");

        GameObject tomek = Obj("Tomek", null, "PNJMove", 0, -1);
        tomek.AddComponent<SpriteRenderer>();
        PNJMoving walk = tomek.AddComponent<PNJMoving>();
        Sprites(walk, "Tomek");
        walk.path = new[] { 1, 1, 3, 3 };
        walk.loop = true;
        walk.speed = 0.5f;
        walk.isDialogue = true;
        walk.onStart = true;
        Talk(tomek, 2, "Je fais ma ronde, laisse-moi passer.",
            "Tomek: Oh, Chrom ! Tu es sur mon chemin.",
            "Chrom: Pardon Tomek, je me pousse.");

        GameObject axe = Obj("Hache", null, "Weapon", -0.75f, -0.25f);
        axe.AddComponent<WeaponLoot>().item = Hache;
        // Dialogue id 0 is also used by the cellar door below.
        Talk(axe, 0, "Une hache de bûcheron est posée contre le mur.");

        GameObject boar = Obj("Enclos du sanglier", null, "Battle", -0.5f, -0.25f);
        BeginBattle battle = boar.AddComponent<BeginBattle>();
        battle.id = 0;
        // 0 is the Sanglier's index in the Bestiary's OBJtab.
        battle.enemiesID.Add(0);

        // A door made with open false carries Conditions set to false.
        GameObject cellar = Door("Porte de la cave", -0.5f, -0.75f, "Cave", 0, 0, 2, false);
        Talk(cellar, 0, "La porte de la cave est fermée à clé.");
        // The player arrives at (1, -0.5) in Couloir, beside that level's door back.
        Door("Porte du couloir", -0.25f, -0.75f, "Couloir", 1, -0.5f, 1, true);
    }

    static void Couloir()
    {
        Camera(null, false);
        Walls(1, -0.25f, 1, -0.75f, 1.25f, -0.5f, 0.75f, -0.25f, 0.75f, -0.75f);
        // This leads back to ChambreHeros at (-0.25, -0.5), next to the door to Couloir at (-0.25,
        // -0.75).
        Door("Porte de la chambre", 0.75f, -0.5f, "ChambreHeros", -0.25f, -0.5f, 4, true);
        // The narrator has an empty second sentence. isPlayedOnStart is set on the PNJ that Talk
        // returns.
        Talk(Obj("Narrateur", null), 4, "",
            "Narrateur: Chrom entre dans le couloir de la maison.",
            "Chrom: Il fait bien sombre ici...").isPlayedOnStart = true;
    }

    static GameObject Door(string name, float x, float y, string scene, float toX, float toY, int orientation, bool open)
    {
        GameObject go = Obj(name, null, "Entry", x, y);
        Door door = go.AddComponent<Door>();
        door.scene = scene;
        door.newPos = new Vector3(toX, toY, 0);
        door.orientationPlayer = orientation;
        // The door is its own condition object; the Conditions added just below carry the open
        // flag.
        door.conditionGO = go;
        go.AddComponent<Conditions>().areConditionsOK = open;
        return go;
    }

    static void Walls(params float[] xy)
    {
        // Integer division drops a trailing odd value. Walls(1, -0.25f, 1) makes one position, (1,
        // -0.25, 0).
        Vector3[] walls = new Vector3[xy.Length / 2];
        for (int i = 0; i < walls.Length; i++) walls[i] = new Vector3(xy[2 * i], xy[2 * i + 1], 0);
        Obj("OutPos", null).AddComponent<OutPos>().BadPos = walls;
    }

    public static void Camera(string music, bool applyMusic)
    {
        GameObject cam = Obj("Main Camera", null, "MainCamera", 0, 0);
        // This replaces the z = 0 that Obj gave, putting the camera 10 units behind the plane
        // where everything else sits.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<CameraMove>();
        cam.AddComponent<AudioSource>();
        StartMusic m = cam.AddComponent<StartMusic>();
        // A null music name leaves StartMusic without a clip.
        m.clip = music == null ? null : new AudioClip(music);
        m.applyMusic = applyMusic;
    }

    // A character's lines, "Speaker: sentence"; the portrait and name follow the speaker.
    public static PNJ Talk(GameObject go, int idDialogue, string second, params string[] lines)
    {
        PNJ p = go.AddComponent<PNJ>();
        p.idDialogue = idDialogue;
        p.sentenceSecond = second;
        p.namePNJSecond = go.name;
        p.spritePNJSecond = new Sprite("Portrait " + go.name);
        // With no lines, every array has length zero and only sentenceSecond is left.
        p.Sentence = new string[lines.Length];
        p.namesTab = new string[lines.Length];
        p.Sprite = new Sprite[lines.Length];
        p.isPNJTalking = new bool[lines.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            // A count of 2 splits only at the first ": ", so "A: b: c" gives "A" and "b: c". A
            // line without ": " yields one part, and s[1] throws IndexOutOfRangeException.
            string[] s = lines[i].Split(": ", 2);
            p.namesTab[i] = s[0];
            p.Sentence[i] = s[1];
            p.Sprite[i] = new Sprite("Portrait " + s[0]);
            // Only the exact speaker name "Chrom" counts as the player. Every other speaker is the
            // PNJ.
            p.isPNJTalking[i] = s[0] != "Chrom";
        }
        return p;
    }

    public static GameObject Obj(string name, Transform parent, string tag = "Untagged", float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        // The position is set before parenting.
        go.transform.position = new Vector3(x, y, 0);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static void Label(Transform parent, string name, string text)
    {
        Obj(name, parent).AddComponent<Text>().text = text;
    }

    static void Hide(params GameObject[] objects)
    {
        foreach (GameObject go in objects) go.SetActive(false);
    }

    /// <summary>
    /// This makes count cursors under owner, numbered from 1. A count of 3 gives "name 1" to "name
    /// 3" with IDs 1 to 3, matching a 1-based selection index.
    /// </summary>
    static GameObject[] Arrows(Component owner, string name, int count)
    {
        GameObject[] arrows = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            arrows[i] = Obj(name + " " + (i + 1), owner.transform);
            arrows[i].AddComponent<ArrowID>().ID = i + 1;
        }
        return arrows;
    }

    // Creates the plain Text and Image objects of a panel from the names of its empty GameObject fields:
    // an Image for a sprite or image, nothing for a panel, cursor or arrow, a Text otherwise;
    // an error text fades away (PopUp) and starts hidden.
    static void Fill(Component owner)
    {
        foreach (FieldInfo f in owner.GetType().GetFields())
        {
            // Only null GameObject fields are touched, so fields set beforehand are kept and a
            // second Fill creates nothing. GameObject[] fields such as arrows are never touched.
            if (f.FieldType != typeof(GameObject) || (GameObject)f.GetValue(owner) != null) continue;
            // Names are matched in lower case, so "errorCharacterText" matches "error" and
            // "tabImage" matches "image".
            string n = f.Name.ToLower();
            GameObject go = Obj(f.Name, owner.transform);
            go.AddComponent<CanvasRenderer>();
            if (n.Contains("sprite") || n.Contains("image")) go.AddComponent<Image>();
            else if (!(n.Contains("panel") || n.Contains("cursor") || n.Contains("selection") || n.Contains("arrow") || n == "dialogue"))
                go.AddComponent<Text>();
            // For example, errorLevelText gets a Text and a PopUp and starts inactive.
            if (n.StartsWith("error"))
            {
                go.AddComponent<PopUp>().fadeObject = go;
                go.SetActive(false);
            }
            f.SetValue(owner, go);
        }
    }

    // Blank placeholder sprites, named after what they show, for each empty Sprite field.
    static void Sprites(Component owner, string who)
    {
        foreach (FieldInfo f in owner.GetType().GetFields())
            if (f.FieldType == typeof(Sprite) && (Sprite)f.GetValue(owner) == null)
                f.SetValue(owner, new Sprite(who + " " + f.Name.Substring("sprite".Length)));
    }
}
