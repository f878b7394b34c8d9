// The engine's part: lays out the scene and registers the prefabs that the game's scripts look up, as the
// engine would load them from the project's scene and prefab assets.
using System;
using UnityEngine;
using UnityEngine.UI;
using Pathfinding;

public static class Scene
{
    public static void Load()
    {
        // Prefabs runs first because it fills s_vSkill, which Hero hands to the Player below.
        Prefabs();
        // Everything built in this lambda is collected and joins the scene only once it all
        // exists, and only then gets Awake, so no script wakes while its siblings are missing.
        // Objects that are inactive at that point, such as CD, are not woken.
        Engine.Load(() =>
        {
            GameObject pCamera = Node("Main Camera", null);
            pCamera.tag = "MainCamera";
            pCamera.AddComponent<Camera>();
            pCamera.transform.position = new Vector3(0, 10, -6);

            // Its root is named LoadingCanvas, so Program.Screen prints this label while it is
            // active.
            Label("Loading", Node("LoadingCanvas", null).transform, "Loading...");
            Node("SoundParent", null);

            // Program.Screen prints the texts under this root, since its name ends in Canvas.
            Transform pCanvas = Node("Canvas", null).transform;
            pCanvas.gameObject.AddComponent<CanvasScaler>();
            Transform pMainUI = Node("MainUI", pCanvas).transform;
            MainUI pMain = pMainUI.gameObject.AddComponent<MainUI>();
            Button("UpLv", pMainUI, "升级", () => pMain.OnOpenUpLv());
            // Hero1 is both a button and a skill view; Hero2 is a view only.
            SkillView(Button("Hero1", pMainUI, "更换技能", () => pMain.OnOpenHero1()).gameObject);
            SkillView(Node("Hero2", pMainUI));
            Transform pFatheUI = Node("FatheUI", pCanvas).transform;
            // This HP bar object is also named Hero, like the player built below. Program finds
            // the player by its Player tag, so the two names do not clash there.
            HPBar(Node("Hero", pFatheUI));
            Label("Text", Node("Gold", pFatheUI).transform);
            Label("Text", Node("Kill", pFatheUI).transform);
            Node("UI", pCanvas);
            Node("EnemyHP", pCanvas);
            GameObject pCD = Node("CD", pCanvas);
            pCD.AddComponent<Image>();
            Label("Text", pCD.transform);
            // CD is deactivated only after its children are built, and the player holds it as
            // m_pCD.
            pCD.SetActive(false);
            // It is named Joystick so that Program.Stick can find it with GameObject.Find.
            Node("Joystick", pCanvas).AddComponent<ETCJoystick>();

            GameObject pGameScene = Node("GameScene", null);
            Node("Enemy", pGameScene.transform);
            GameScene pScene = pGameScene.AddComponent<GameScene>();
            pScene.m_vEnemyEntrance = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                pScene.m_vEnemyEntrance[i] = Node("Entrance" + i, pGameScene.transform).transform;
                // Entrances sit at x = -8 + 8i, that is -8, 0 and 8, all at z = 20.
                pScene.m_vEnemyEntrance[i].position = new Vector3(-8 + 8 * i, 0, 20);
            }

            Hero(pCD);
            Father();

            GameObject pManager = Node("HippieManager", null);
            pManager.AddComponent<HippieManager>();
            pManager.AddComponent<Main>();
        });
    }

    static void Hero(GameObject pCD)
    {
        GameObject pHero = Node("Hero", null);
        // The Player tag is what Program.Hero searches for.
        pHero.tag = "Player";
        pHero.AddComponent<Rigidbody>();
        RuntimeAnimatorController pController = new RuntimeAnimatorController();
        // Each state is keyed by an action value. The stub Animator starts in the state keyed 0
        // and switches when ActionState is set to another key.
        pController.AddState((int)ACTION_PLAYER_TYEP.I1, "I1", Clip("idle", 1f));
        pController.AddState((int)ACTION_PLAYER_TYEP.R1, "R1", Clip("run", 0.8f));
        pController.AddState((int)ACTION_PLAYER_TYEP.Hit, "Hit", Clip("hit", 0.4f));
        // At 0.1 s into G1, the Animator calls OnJianQi on every MonoBehaviour of the hero.
        pController.AddState((int)ACTION_PLAYER_TYEP.G1, "G1", Clip("attack_out", 0.5f, Event("OnJianQi", 0.1f)));
        pController.AddState((int)ACTION_PLAYER_TYEP.Die, "Die", Clip("die", 1f));
        // Four combo states keyed 11 to 14 and named A1 to A4, each 0.6 s long. Each clip fires
        // SetOpneDamage with int 1 at 0.1 s, then NextAction at 0.5 s.
        for (int i = 1; i <= 4; i++)
        {
            AnimationEvent pOpen = Event("SetOpneDamage", 0.1f);
            pOpen.intParameter = 1;
            pController.AddState(10 + i, "A" + i, Clip("attack0" + i, 0.6f, pOpen, Event("NextAction", 0.5f)));
        }
        pController.AddState((int)ACTION_PLAYER_TYEP.S1, "S1", Clip("casting", 0.8f));
        pHero.AddComponent<Animator>().runtimeAnimatorController = pController;

        // TW sits one unit ahead of the hero on its local z axis and carries PSPZ with a trigger
        // collider of radius 1.
        GameObject pTW = Node("TW", pHero.transform);
        pTW.transform.localPosition = new Vector3(0, 0, 1);
        pTW.AddComponent<PSPZ>();
        Collider pCollider = pTW.AddComponent<Collider>();
        pCollider.isTrigger = true;
        pCollider.radius = 1f;

        Player pPlayer = pHero.AddComponent<Player>();
        pPlayer.m_pTW = pTW;
        pPlayer.m_pCD = pCD;
        pPlayer.Skills = s_vSkill;
    }

    static void Father()
    {
        // Father starts at z = -2, between the camera at -6 and the entrances at 20, and has a
        // Seeker and an AIPath with maxSpeed 4.
        GameObject pFather = Node("Father", null);
        pFather.transform.position = new Vector3(0, 0, -2);
        RuntimeAnimatorController pController = new RuntimeAnimatorController();
        pController.AddState((int)ACTION_FATHE_TYEP.Idle, "Idle", Clip("idle", 1f));
        pController.AddState((int)ACTION_FATHE_TYEP.Walk, "Walk", Clip("walk", 0.8f));
        pController.AddState((int)ACTION_FATHE_TYEP.Hit, "Hit", Clip("hit", 0.4f));
        pController.AddState((int)ACTION_FATHE_TYEP.Die, "Die", Clip("die", 1f));
        pFather.AddComponent<Animator>().runtimeAnimatorController = pController;
        pFather.AddComponent<Rigidbody>();
        pFather.AddComponent<Seeker>();
        pFather.AddComponent<AIPath>().maxSpeed = 4f;
        pFather.AddComponent<Father>();
    }

    /// <summary>
    /// Skill prefabs are named Skill plus their id. FX_Position and its spawn mode are added only
    /// when eMode is given, while SkillHit always gets the id.
    /// </summary>
    static GameObject Skill(int nID, MagicalFX.SpawnMode? eMode)
    {
        return Engine.Prefab("Skill" + nID, go =>
        {
            if (eMode.HasValue)
                go.AddComponent<MagicalFX.FX_Position>().Mode = eMode.Value;
            go.AddComponent<SkillHit>().m_nSkillID = nID;
        });
    }

    /// <summary>
    /// Indexed by skill id: of the 20 slots only 0, 14, 15 and 19 are filled, and the rest stay
    /// null.
    /// </summary>
    static GameObject[] s_vSkill;

    static void Prefabs()
    {
        // The hero's skills by id: placed ahead, placed along its facing, or shot (no FX_Position).
        s_vSkill = new GameObject[20];
        s_vSkill[19] = Skill(19, MagicalFX.SpawnMode.OnPosition);
        s_vSkill[0] = Skill(0, MagicalFX.SpawnMode.OnPosition);
        s_vSkill[14] = Skill(14, MagicalFX.SpawnMode.OnDirection);
        s_vSkill[15] = Skill(15, null);
        // Each prefab is registered under its resource path and named after the last segment, so
        // this object is called Extract.
        Prefab("Prefabs/UI/Extract", go =>
        {
            Extract pExtract = go.AddComponent<Extract>();
            pExtract.m_pList = Node("List", go.transform).transform;
            pExtract.m_pTips = Label("Tips", go.transform);
            // Several prefabs have a Close or AD button, and Program.Click tells them apart by
            // index.
            Button("Up", go.transform, "100金币升级", () => pExtract.OnTouchUp());
            Button("AD", go.transform, "看视频升级", () => pExtract.OnTouchAD());
            Button("Close", go.transform, "关闭", () => pExtract.OnClose());
        });
        Prefab("Prefabs/UI/ExtractText", go => go.AddComponent<Text>());
        Prefab("Prefabs/UI/Replace", go =>
        {
            Replace pReplace = go.AddComponent<Replace>();
            pReplace.m_pList = Node("List", go.transform).transform;
            Button("Close", go.transform, "关闭", () => pReplace.OnClose());
        });
        Prefab("Prefabs/UI/SkillItem2", go =>
        {
            SkillItem2 pItem = go.AddComponent<SkillItem2>();
            Label("Des", go.transform);
            Label("Name", go.transform);
            Node("Image", Button("Button", go.transform, "看视频更换", () => pItem.OnTouchSkill()).transform).AddComponent<Image>();
        });
        Prefab("Prefabs/UI/Resurrection", go =>
        {
            Resurrection pResurrection = go.AddComponent<Resurrection>();
            Label("Tips", go.transform, "倒下了！看视频原地复活？");
            Button("AD", go.transform, "看视频复活", () => pResurrection.OnTouchAD());
            Button("Close", go.transform, "重新开始", () => pResurrection.OnClose());
        });
        Prefab("Prefabs/UI/OutGame", go =>
        {
            OutGame pOutGame = go.AddComponent<OutGame>();
            Label("Tips", go.transform, "确定退出游戏吗？");
            Button("Close", go.transform, "取消", () => pOutGame.OnCloss());
            Button("Quit", go.transform, "退出", () => pOutGame.OnOutGame());
        });
        Prefab("Prefabs/UI/TipsText", go => Label("Text", go.transform));
        Prefab("Prefabs/Sound/Sound", go =>
        {
            go.AddComponent<AudioSource>();
            go.AddComponent<Sound>();
        });
        // The CanvasGroup lets a fade hide this Text in Program.Screen once alpha reaches 0.
        Prefab("Prefabs/Chat", go =>
        {
            go.AddComponent<CanvasGroup>();
            Label("Text", go.transform);
            go.AddComponent<Chat>();
        });
        Prefab("Prefabs/HPText", go => go.AddComponent<HPLabel>());
        // An empty object with no components.
        Prefab("Prefabs/Text", go => { });
        // Same layout as the fixed HP bar in FatheUI, plus a CanvasGroup.
        Prefab("Prefabs/HP", go =>
        {
            go.AddComponent<CanvasGroup>();
            HPBar(go);
        });
        // Enemy and boss differ only in collider radius.
        Prefab("Prefabs/Enemy/Enemy_1", go => Enemy(go, 0.5f));
        Prefab("Prefabs/Enemy/Boss_1", go => Enemy(go, 1f));
        Prefab("Prefabs/Player/JianQi", go =>
        {
            go.AddComponent<JianQi>();
            Collider pCollider = go.AddComponent<Collider>();
            pCollider.isTrigger = true;
            pCollider.radius = 1.5f;
        });
    }

    static void Enemy(GameObject go, float fRadius)
    {
        go.tag = "Enemy";
        go.AddComponent<Enemy>();
        go.AddComponent<Collider>().radius = fRadius;
    }

    static void Prefab(string strPath, Action<GameObject> build)
    {
        // Engine.Prefab keeps build, and each Clone runs it again on a new object. So every
        // instance gets its own children, and lambdas such as pExtract.OnTouchUp bind to that
        // instance's component.
        Engine.AddResource(strPath, Engine.Prefab(strPath.Substring(strPath.LastIndexOf('/') + 1), build));
    }

    static GameObject Node(string strName, Transform pParent)
    {
        GameObject go = new GameObject(strName);
        // A null parent leaves the object at the root. With worldPositionStays false, the local
        // position, rotation and scale stay as created.
        if (pParent)
            go.transform.SetParent(pParent, false);
        return go;
    }

    static Text Label(string strName, Transform pParent, string strText = "")
    {
        Text pText = Node(strName, pParent).AddComponent<Text>();
        // The empty default text keeps the label out of Program.Screen until a script fills it.
        pText.text = strText;
        return pText;
    }

    // A button shows its label in a child Text, as the prefabs' buttons do.
    static Button Button(string strName, Transform pParent, string strLabel, Action click)
    {
        Button pButton = Node(strName, pParent).AddComponent<Button>();
        pButton.onClick.AddListener(click);
        // The label is a child named Text without a Button, so a lookup by the button's name in
        // Click finds the button itself.
        Label("Text", pButton.transform, strLabel);
        return pButton;
    }

    static void SkillView(GameObject go)
    {
        Node("Skill", go.transform).AddComponent<Image>();
        Label("Text", Node("LvBG", go.transform).transform);
        Label("Name", go.transform);
        go.AddComponent<OneItem>();
    }

    static void HPBar(GameObject go)
    {
        Node("HP", go.transform).AddComponent<Image>();
        Label("Text", go.transform);
        // Lv starts inactive, so at load it is neither shown nor woken.
        Label("Lv", go.transform).gameObject.SetActive(false);
        go.AddComponent<HP>();
    }

    static AnimationClip Clip(string strName, float fLength, params AnimationEvent[] vEvent)
    {
        AnimationClip pClip = new AnimationClip();
        pClip.name = strName;
        pClip.length = fLength;
        // Events are kept in the given order; the Animator sorts them by time when it fires them.
        foreach (AnimationEvent pEvent in vEvent)
            pClip.AddEvent(pEvent);
        return pClip;
    }

    static AnimationEvent Event(string strFunction, float fTime)
    {
        AnimationEvent pEvent = new AnimationEvent();
        pEvent.functionName = strFunction;
        pEvent.time = fTime;
        return pEvent;
    }
}
