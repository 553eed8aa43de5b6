// The scene and the prefabs that Unity would load from scene and prefab files, built in code with
// the inspector values the scripts read. Art is left blank.
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    public static void Build()
    {
        Engine.Load(() =>
        {
            // LevelManager stands first, so its Start loads the saved game before the others start.
            LevelManager levelManager = New("LevelManager", "LevelManager").AddComponent<LevelManager>();
            levelManager.XpText = Label("XpText", null, "XP");
            levelManager.XpFill = New("XpFill").AddComponent<Image>();
            Label("Text", New("Level").transform, "Lvl : 1");
            New("QuestManager").AddComponent<QuestManager>();
            GameObject gameManager = New("GameManager");
            gameManager.AddComponent<GameManager>();
            gameManager.AddComponent<QualitySetting>();
            New("UniStorm", "UniStorm").AddComponent<UniStormMobileWeatherSystem_C>().Hour = 20;
            Controller player = New("Player", "Player").AddComponent<Controller>();
            player.Name = "Player";
            player.DataKey = "Player";

            SoundManager sound = New("SoundManager").AddComponent<SoundManager>();
            foreach (var field in typeof(SoundManager).GetFields())
            {
                if (field.FieldType == typeof(AudioClip))
                {
                    field.SetValue(sound, AudioClip.Create(field.Name, 44100, 1, 44100, false));
                }
            }
            sound.gamePlayEffectsSource = New("Effects", null, sound.transform).AddComponent<AudioSource>();
            sound.RunAudioSource = New("Run", null, sound.transform).AddComponent<AudioSource>();
            sound.BackgroundSoundSource = New("BackgroundMusic", null, sound.transform).AddComponent<AudioSource>();
            sound.BackgroundSoundSource.loop = true;
            sound.AllOtherSoundEffect = new[] { sound.gamePlayEffectsSource, sound.RunAudioSource, sound.BackgroundSoundSource };

            UIReferenceManager hud = New("HUD").AddComponent<UIReferenceManager>();
            hud.Buttons = new[] { New("NightVision", null, hud.transform), New("Eat", null, hud.transform) };
            hud.Buttons[1].SetActive(false);
            EffectReferance effects = New("Camera").AddComponent<EffectReferance>();
            effects.NightVision = New("NightVisionEffect", null, effects.transform);

            GameObject denStats = New("DenStats");
            QuestStats questStats = denStats.AddComponent<QuestStats>();
            questStats.Mission1 = Mission("Mission1", denStats.transform);
            questStats.Mission2 = Mission("Mission2", denStats.transform);
            questStats.Mission3 = Mission("Mission3", denStats.transform);
            levelManager.DenStats = denStats;
            New("LoadingUi", "LoadingUi").AddComponent<MainMenu>();
            GameObject water = New("Water", "Water");
            water.AddComponent<Collider>();
            water.AddComponent<AudioSource>();

            foreach (string area in new[] { "ZebraArea", "LionArea", "LionessArea" })
            {
                Transform areaRoot = New(area).transform;
                New("Waypoint", null, areaRoot);
                New("Waypoint", null, areaRoot);
            }
            GameObject leader = Animal("Zebra");
            Animal("Zebra").GetComponent<Charactor>().Follower = leader;
            Animal("Zebra").GetComponent<Charactor>().Follower = leader;
            Lion("Lion", false);
            Lion("Lioness", true);

            GameObject getPoints = New("GetPoints");
            Label("Text", getPoints.transform, "");
            Engine.RegisterPrefab("UIPrefabs/GetPoints", getPoints);
            Engine.RegisterPrefab("UI/LevelUp", PopUp("LevelUp", "Level Up!"));
            Engine.RegisterPrefab("UI/Enjoying", PopUp("Enjoying", "Enjoying the game? Rate us!"));
            GameObject questComplete = PopUp("Quest Complete", "");
            questComplete.GetComponent<PopUp>().ValueText = questComplete.GetComponentInChildren<Text>();
            Engine.RegisterPrefab("UI/Quest Complete", questComplete);
            GameObject healthBar = New("EnemyHealthBar");
            GameObject health = New("Health", null, healthBar.transform);
            health.AddComponent<Image>();
            health.AddComponent<HealthSystem>();
            Label("Packs", health.transform, "");
            Engine.RegisterPrefab("UIPrefabs/EnemyHealthBar", healthBar);
            Engine.RegisterPrefab("Effects/bloodSpread", New("bloodSpread"));
            GameObject lionPartner = New("LionPartner");
            lionPartner.AddComponent<Controller>();
            Engine.RegisterPrefab("Prefabs/LionPartner", lionPartner);
            GameObject lionessPartner = New("lionessPartner");
            lionessPartner.AddComponent<Controller>().isFemale = true;
            Engine.RegisterPrefab("Prefabs/lionessPartner", lionessPartner);
            foreach (GameObject animal in new[] { Animal("Zebra"), Lion("Lion", false), Lion("Lioness", true) })
            {
                Engine.RegisterPrefab("Prefabs/" + animal.name, animal);
            }
        });
    }

    static GameObject New(string name, string tag = null, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.tag = tag ?? "Untagged";
        go.transform.parent = parent;
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        Text label = go.AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Mission(string name, Transform parent)
    {
        GameObject mission = New(name, null, parent);
        Label("Discription", mission.transform, "");
        Transform data = New("Data", null, mission.transform).transform;
        Label("Prize", data, "");
        Label("Number", data, "");
        return mission;
    }

    static GameObject PopUp(string name, string text)
    {
        GameObject popUp = New(name, "PopUp");
        popUp.AddComponent<PopUp>();
        Label("Text", popUp.transform, text);
        return popUp;
    }

    static GameObject Animal(string name)
    {
        GameObject animal = New(name);
        animal.AddComponent<Animator>();
        animal.AddComponent<NavMeshAgent>();
        animal.AddComponent<CapsuleCollider>();
        animal.AddComponent<Rigidbody>();
        BehaviorTree tree = animal.AddComponent<BehaviorTree>();
        tree.SetVariableValue("Speed", 6f);
        Charactor charactor = animal.AddComponent<Charactor>();
        charactor.Health = name == "Zebra" ? 40 : 80;
        charactor.HealthPack = 1;
        charactor.DeadPack = 2;
        charactor.speed = 6;
        charactor.damge = 10;
        charactor.WalkAreaName = name + "Area";
        charactor.EnemeyAI = tree;
        return animal;
    }

    // A lion that can join the clan once defeated.
    static GameObject Lion(string name, bool isFemale)
    {
        GameObject lion = Animal(name);
        Controller controller = lion.AddComponent<Controller>();
        controller.Name = name;
        controller.isFemale = isFemale;
        return lion;
    }
}
