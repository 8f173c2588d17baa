// The engine's part of the start: the game's four scenes and the prefabs they use, made in code from
// the game's own classes as their scene and prefab files would hold them. Art and sounds are plain
// placeholders: a named Sprite or AudioClip.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register must run before any scene loads: Host.Load runs the builders stored here, and they read
/// the helper prefab fields that Register fills.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are the default types put into every level when Register gets no arrays. Plants are
    /// placed in this order, so the first one stands at the slingshot.
    /// </summary>
    public static readonly string[] Plants = { "PeaShooter", "SunFlower", "BullNut", "EatFlower" };
    public static readonly string[] Pigs = { "Pig", "CapPig" };
    /// <summary>
    /// Register fills these, and the scene builders and Level read them when they run, so they stay
    /// null until Register has run.
    /// </summary>
    static GameObject boom, seat, cap, bat, bucket, bomb, peaBullet, sunBullet, redBird, yellowBird, xpgDrop, eatFlowerSkill;

    // Build indexes as the game loads them: 0 title, 1 maps and level list, 2 loading, 3 level. The
    // level prefabs "Map1_levelL1" to "Map1_levelL10", "Map2_levelL1" to "Map2_levelL10" and
    // "Map666_levelL1" hold the given plants and pigs.
    public static void Register(string[] plants = null, string[] pigs = null)
    {
        // Only the builders are stored here, and a second Register replaces them by index.
        // Host.Load runs one when its index is loaded, after killing the objects left from the
        // last scene.
        Host.AddScene(0, Title);
        Host.AddScene(1, Maps);
        Host.AddScene(2, Loading);
        Host.AddScene(3, LevelScene);
        // Each helper prefab is built at once inside Host.Prefab, so it and its children are
        // marked prefab, kept out of Host.Objects and never woken. They must exist before the
        // level prefabs below, whose builder reads these fields.
        boom = Prefab("Boom", "Untagged", go => go.AddComponent<Boom>());
        seat = Prefab("Seat", "Untagged", go => { });
        cap = Prefab("Cap", "Cap", go => go.AddComponent<CircleCollider2D>());
        bat = Prefab("Bat", "Untagged", go => go.AddComponent<CircleCollider2D>());
        bucket = Prefab("Bucket", "Untagged", go => { });
        bomb = Prefab("Bomb", "Untagged", go =>
        {
            var skill = Skill<PigSkill>(go);
            skill.skillType = "GLQ";
            skill.smallBoom = boom;
        });
        peaBullet = Prefab("PeaBullet", "Bullet", go => Skill<Bullet>(go).bulletType = "PeaShooter");
        sunBullet = Prefab("SunBullet", "Bullet", go => Skill<Bullet>(go).bulletType = "SunFlower");
        redBird = Prefab("RedBird", "Untagged", go => Skill<Bullet>(go).bulletType = "redBirds");
        yellowBird = Prefab("YellowBird", "Untagged", go => Skill<Bullet>(go).bulletType = "yellowBirds");
        xpgDrop = Prefab("XPGDrop", "Skill", go => Skill<PlantSkill>(go).plantType = "XPG");
        eatFlowerSkill = Prefab("EatFlowerSkill", "Skill", go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<CapsuleCollider2D>();
            var skill = go.AddComponent<PlantSkill>();
            skill.plantType = "EatFlower";
            skill.eatMusic = Sound(go, "eat");
        });
        // This makes twenty-one level prefabs: Map1 and Map2 with L1 to L10 each, plus
        // Map666_levelL1. Each is built now and registered under its name for Resources.Load. A
        // null plants or pigs falls back to the default arrays, so every level gets the same
        // types.
        foreach (var path in new[] { "Map1", "Map2" }.SelectMany(map => Enumerable.Range(1, 10).Select(i => map + "_levelL" + i)).Append("Map666_levelL1"))
            Host.Prefab(() => Level(path, plants ?? Plants, pigs ?? Pigs), path);
    }

    /// <summary>
    /// Builds one tagged object under Host.Prefab and lets the caller add its components. No path
    /// is given, so Resources.Load cannot return it.
    /// </summary>
    static GameObject Prefab(string name, string tag, Action<GameObject> fill) => Host.Prefab(() =>
    {
        var go = Obj(name, tag: tag);
        fill(go);
        return go;
    });

    /// <summary>
    /// Every skill object gets a Rigidbody2D and a CircleCollider2D before its own component. That
    /// component is returned so the caller can set its fields.
    /// </summary>
    static T Skill<T>(GameObject go) where T : Component
    {
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        return go.AddComponent<T>();
    }

    static GameObject Obj(string name, GameObject parent = null, Vector3 position = default, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        // With no parent the object is a root. Host.Load wakes only root objects, and their active
        // children through them.
        go.transform.parent = parent?.transform;
        // SetActive comes last, so an object made inactive here keeps its behaviours asleep:
        // Host.Wake skips anything not active in the hierarchy, and its children with it.
        go.SetActive(active);
        return go;
    }

    static AudioSource Sound(GameObject go, string clip)
    {
        var source = go.AddComponent<AudioSource>();
        // The clip is only a name, and the AudioSource stub prints "sound: " and that name when it
        // is played.
        source.clip = new AudioClip(clip);
        return source;
    }

    static Text Label(string name, GameObject parent) => Obj(name, parent).AddComponent<Text>();

    static void Title()
    {
        // The start reads bird1.activeSelf to name which of these two children shows.
        var title = Obj("Title").AddComponent<ShowBackground>();
        title.bird1 = Obj("bird1", title.gameObject);
        title.plant1 = Obj("plant1", title.gameObject);
    }

    static void Maps()
    {
        var view = Obj("MapView");
        // The level panel starts inactive, so the ten ListSelect buttons under it are not woken
        // when the scene loads. All three maps share this panel, the map view and the chapter
        // label.
        var panel = Obj("LevelPanel", active: false);
        var chapter = Label("Chapter", panel);
        var list = Obj("List", panel);
        // The buttons are named L1 to L10, the names the start finds. Each has three inactive
        // stars under an inactive Num child, and an inactive BeginNum.
        for (int i = 1; i <= 10; i++)
        {
            var button = Obj("L" + i, list);
            button.AddComponent<Image>();
            var level = button.AddComponent<ListSelect>();
            level.levelBg = new Sprite("levelBg");
            var num = Obj("Num", button, active: false);
            level.stars = Enumerable.Range(1, 3).Select(s => Obj("Star" + s, num, active: false)).ToArray();
            Obj("BeginNum", button, active: false);
        }
        // Each tuple gives a map's name and its starsNum: 3 for Map2, 0 for Map1 and Map666.
        foreach (var (name, starsNum) in new[] { ("Map1", 0), ("Map2", 3), ("Map666", 0) })
        {
            var map = Obj(name, view).AddComponent<MapSelect>();
            map.starsNum = starsNum;
            map.map = view;
            map.panel = panel;
            map.zhangJie = chapter;
            map.locks = Obj("Lock", map.gameObject);
            map.stars = Obj("Stars", map.gameObject, active: false);
            map.starsCount = Label("StarsCount", map.stars);
        }
    }

    static void Loading()
    {
        // One page holds both the loader and the SetPage whose label the start prints.
        var page = Obj("Loading");
        page.AddComponent<LoadLevelAsync>();
        page.AddComponent<SetPage>().textShow = Label("Title", page);
    }

    static void LevelScene()
    {
        // The camera is placed at z -10 and tagged MainCamera so Camera.main finds it. Play.Screen
        // and ScreenToWorldPoint both measure from its x and y.
        var camera = Obj("Main Camera", position: new Vector3(0, 0, -10), tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<ShakeCamera>();
        Obj("CreateLevel").AddComponent<CreateLevel>();
        var pause = Obj("PausePanel");
        pause.AddComponent<Animator>();
        pause.AddComponent<PausePanel>().blackBg = Obj("BlackBg", pause, active: false);
        var spawner = Obj("BirdFly").AddComponent<BirdFly>();
        // This reads the yellowBird and redBird fields, so this scene can only be loaded after
        // Register.
        spawner.birds = new[] { redBird, yellowBird };
        spawner.initTime = 6;
        spawner.redTime = 3;
        spawner.yellowTime = 1;
        spawner.minNum = 1;
        spawner.maxNum = 2;
        spawner.minLength = 1;
        spawner.maxLength = 4;
        spawner.birdVoice = Sound(spawner.gameObject, "bird");
    }

    // A level: GameManager with its panels and sounds, the slingshot, the plants waiting at it (the
    // first one on it; the hit object that DPG's attack animation shows is a "DPG" skill) and the
    // pigs, on the ground. A Door guards the pig before it; MuBei and KingDancer have three tomb
    // pigs each.
    public static GameObject Level(string name, string[] plantTypes, string[] pigTypes)
    {
        // The level is built under Host.Prefab from Register, so the whole tree is a prefab.
        // Host.Copy on it gives a clone whose public fields that point inside the level, such as
        // middlePos or the bands, are turned to the clone's own parts. Boom, seat and the other
        // helper prefabs stay shared.
        var level = Obj(name);
        var ground = Obj("Ground", level, new Vector3(0, -3), "Ground");
        ground.AddComponent<Collider2D>();
        ground.AddComponent<EggGround>().boomObj = boom;
        // The slingshot's rest point is (-5, -1). Left and right sit 0.3 to either side of it and
        // 0.3 above, at (-5.3, -0.7) and (-4.7, -0.7).
        var middle = Obj("middle", level, new Vector3(-5, -1)).transform;
        var left = Obj("left", level, new Vector3(-5.3f, -0.7f)).transform;
        var right = Obj("right", level, new Vector3(-4.7f, -0.7f)).transform;
        var trajectory = Obj("Trajectory", level).AddComponent<LineRenderer>();
        LineRenderer Band(Transform end)
        {
            var band = Obj(end.name + "Band", level).AddComponent<LineRenderer>();
            // The count must be set before SetPosition, since the stub's positions array starts
            // empty. Both ends start on the same point, a band of zero length.
            band.positionCount = 2;
            band.SetPosition(0, end.position);
            band.SetPosition(1, end.position);
            return band;
        }
        var leftBand = Band(left);
        var rightBand = Band(right);

        var manager = Obj("GameManager", level).AddComponent<GameManager>();
        manager.winUI = Obj("WinPanel", level, active: false);
        manager.winUI.AddComponent<Win>();
        // These are three inactive stars under the inactive win panel, and the start waits for all
        // three to become active.
        manager.starsUI = Enumerable.Range(1, 3).Select(s => Obj("Star" + s, manager.winUI, active: false)).ToArray();
        manager.loseUI = Obj("LosePanel", level, active: false);
        manager.birdNumOf3Star = 2;
        manager.birdNumOf2Star = 1;
        // Each sound gets its own object, named after its clip and kept in the order win, lose,
        // star.
        manager.audioSourceList = new[] { "win", "lose", "star" }.Select(n => Sound(Obj(n, level), n).gameObject).ToList();
        manager.bgmObj = Sound(Obj("Music", level), "music").gameObject;

        for (int i = 0; i < plantTypes.Length; i++)
        {
            // The first plant stands on middle at (-5, -1). Plant i after it waits at (-6.5 - i,
            // -2.5), so i = 1 is at x -7.5, i = 2 at -8.5 and i = 3 at -9.5.
            var go = Obj(plantTypes[i], level, i == 0 ? middle.position : new Vector3(-6.5f - i, -2.5f), "Plant");
            go.AddComponent<CircleCollider2D>();
            go.AddComponent<Animator>();
            var plant = go.AddComponent<Plant>();
            plant.plantType = plantTypes[i];
            plant.middlePos = middle;
            plant.leftPos = left;
            plant.rightPos = right;
            plant.leftRenderer = leftBand;
            plant.rightRenderer = rightBand;
            plant.TrajectoryLineRenderer = trajectory;
            plant.seatGameObject = seat;
            plant.boomPrefab = boom;
            // Only SunFlower gets the SunBullet; every other type, EatFlower included, gets the
            // PeaBullet.
            plant.bullet = plantTypes[i] == "SunFlower" ? sunBullet : peaBullet;
            plant.xpgObj = xpgDrop;
            plant.eatFlowerSkill = eatFlowerSkill;
            plant.select = Sound(go, "select");
            plant.fly = Sound(go, "fly");
            plant.AttackMusic = Sound(go, plantTypes[i] + "Attack");
            plant.specialVoice = Sound(go, "surprise");
            plant.particleSystem = go.AddComponent<ParticleSystem>();
            // This is an inactive child at the plant's own position, tagged Skill.
            plant.DPGHitObj = Obj("DPGHit", go, go.transform.position, "Skill", false);
            plant.DPGHitObj.AddComponent<CircleCollider2D>();
            plant.DPGHitObj.AddComponent<PlantSkill>().plantType = "DPG";
            // birds keeps the order of plantTypes, so birds[0] is the plant on the slingshot, the
            // one the start launches.
            manager.birds.Add(plant);
        }

        // This holds the entry made just before the current one, whatever its type; tombs never
        // become it.
        Pig previous = null;
        for (int i = 0; i < pigTypes.Length; i++)
        {
            // Pigs stand at y -2 from x 4 in steps of 3: 4, 7, 10 and so on.
            var pig = MakePig(level, pigTypes[i], new Vector3(4 + 3 * i, -2));
            // Only objects tagged Pig count as pigs, so an Egg, Mood or Door stands in the level
            // without joining manager.pigs.
            if (pig.isPig) manager.pigs.Add(pig);
            if (pig.pigType == "MuBei" || pig.pigType == "KingDancer")
                for (int t = 0; t < 3; t++)
                {
                    // Each tomb is a plain Pig five units below its owner, static and carrying
                    // MuBeiPig. It is listed both in the owner's muBeiPigs and in manager.pigs,
                    // after the owner.
                    var tomb = MakePig(level, "Pig", pig.transform.position + new Vector3(0, -5));
                    tomb.gameObject.AddComponent<MuBeiPig>();
                    tomb.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    pig.muBeiPigs.Add(tomb.gameObject);
                    manager.pigs.Add(tomb);
                }
            if (pig.pigType == "PinkPig")
            {
                // This makes a child at the pig's position with a body, a collider and a Paper
                // PigSkill that points back at its pig.
                var paper = Skill<PigSkill>(Obj("Paper", pig.gameObject, pig.transform.position));
                paper.skillType = "Paper";
                paper.pig = pig.gameObject;
                paper.smallBoom = boom;
            }
            if (pig.pigType == "Door")
            {
                // The Door's PigSkill sits on the Door object itself and points at the previous
                // entry in pigTypes.
                var door = pig.gameObject.AddComponent<PigSkill>();
                door.skillType = "Door";
                door.pig = previous.gameObject;
            }
            previous = pig;
        }
        return level;
    }

    static Pig MakePig(GameObject level, string type, Vector3 position)
    {
        // Egg, Mood and Door keep their type as their tag; every other type, such as CapPig or
        // MuBei, is tagged Pig, and isPig follows from that tag.
        string tag = type == "Egg" || type == "Mood" || type == "Door" ? type : "Pig";
        var go = Obj(type, level, position, tag);
        // The sprites are placeholders, one named after the type and the hurt sprite named after
        // the type plus Hurt.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(type);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Animator>();
        var pig = go.AddComponent<Pig>();
        pig.collider2D = go.AddComponent<CircleCollider2D>();
        pig.pigType = type;
        pig.isPig = tag == "Pig";
        pig.hurtSprite = new Sprite(type + "Hurt");
        pig.boomPrefab = boom;
        // CapPig gets three references to the one cap prefab; BangPig gets the bat, GLQPig the
        // bomb, and every other type the bucket.
        pig.skillObjects = type == "CapPig" ? new[] { cap, cap, cap } : new[] { type == "BangPig" ? bat : type == "GLQPig" ? bomb : bucket };
        pig.hurtClip = Sound(go, "hurt");
        pig.dead = Sound(go, "dead");
        pig.hitClip = Sound(go, "hit");
        pig.bucketClip = Sound(go, "bucket");
        pig.createBucketClip = Sound(go, "createBucket");
        pig.paperMusic = Sound(go, "paper");
        pig.GLQPos = Obj("GLQPos", go, position + new Vector3(0, 1)).transform;
        // The health bar is one unit above the pig, with HealthBar, its Slider and the Blood label
        // on the same object.
        var bar = Obj("HealthBar", go, position + new Vector3(0, 1));
        pig.healthBar = bar.AddComponent<HealthBar>();
        pig.healthBar.slider = bar.AddComponent<Slider>();
        pig.healthBar.bloodNum = Label("Blood", bar);
        return pig;
    }
}
