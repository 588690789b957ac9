// The Player's part of the Unity engine: the scene and the prefabs that the editor would have
// made, with their public fields set, and frames run from keys. Art and sound are blank
// placeholders: objects and assets with the right names and nothing more.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Scene
{
    static readonly string[] sc_sMenuNames = { "First_Manager", "Title_Manager", "Game_Manager" };
    static readonly string[] sc_sChoiceNames = { "easy", "normal", "hard" };

    public static void Build()
    {
        Engine.Reset();

        // What Title_Manager and rotate_GUI load through Resources
        Engine.Register("Game/Live2DModel_o", Engine.NewAsset("Live2DModel_o"));
        GameObject goCamera = Engine.NewAsset("GUICamera");
        goCamera.AddComponent<Camera>();
        goCamera.AddComponent<rotate_GUI>();
        Engine.Register("GUICamera", goCamera);
        Engine.Register("Game/black", Drawn("black", null));
        Engine.Register("Game/Game_Block_Normal", Engine.NewAsset("Game_Block_Normal"));
        foreach (string name in new[] { "Game_Block_Normal_s", "Game_Block_Normal_2_r", "Game_Block_Normal_3_r" })
        {
            GameObject goCube = Engine.NewAsset(name);
            Child("rot", goCube);
            Engine.Register("Game/" + name, goCube);
        }
        foreach (string name in new[] { "kari", "easy", "normal", "hard", "easy_nana", "normal_nana", "hard_nana" })
        {
            Engine.Register(name, new Texture2D(1, 1) { name = name });
        }

        // The menus
        GameObject goFirst = Engine.NewAsset("First_Manager");
        goFirst.AddComponent<First_Manager>().m_goPressEnter = Drawn("PressEnter", goFirst);
        GameObject goTitle = Engine.NewAsset("Title_Manager");
        goTitle.AddComponent<Title_Manager>();
        GameObject goGame = Engine.NewAsset("Game_Manager");
        goGame.AddComponent<Game_Manager>();

        // The game's field, with its blocks (a colour digit 1 to 4 in each name) and game-over prompt
        Game_FieldManager field = Child("Game_FieldManager", goGame).AddComponent<Game_FieldManager>();
        field.m_goDeadLineObject = Drawn("DeadLine", field.gameObject);
        GameObject goBlast = Engine.NewAsset("Effect_Blast");
        goBlast.AddComponent<Rigidbody>();
        goBlast.AddComponent<Effect_Blast>();
        field.m_goOriginBlockList = new GameObject[9];
        for (int i = 0; i < field.m_goOriginBlockList.Length; i++)
        {
            GameObject goBlock = Engine.NewAsset("Game_Block_" + (char)('A' + i) + (i % 4 + 1));
            Drawn("Draw", goBlock);
            goBlock.AddComponent<Game_Block_Base>().m_goVanishEffect = goBlast;
            field.m_goOriginBlockList[i] = goBlock;
        }
        GameObject goGameOver = Drawn("GameOver", null);
        GameObject goPrompt = Drawn("PressEnter", goGameOver);
        goPrompt.AddComponent<PressEnter>().m_goPressEnter = goPrompt;
        Child("TwitterButton", goGameOver).AddComponent<UI_TwitterButton>();
        field.m_goGameOverObject = goGameOver;

        // Score, high score and the level's border
        GameObject goDigit = Engine.NewAsset("Score_Number");
        goDigit.AddComponent<UI_Score_Base>().m_goDrawTarget = Drawn("Draw", goDigit);
        foreach (UI_Score_Manager.eScoreKind eKind in new[] { UI_Score_Manager.eScoreKind.eNormal, UI_Score_Manager.eScoreKind.eHigh })
        {
            UI_Score_Manager score = Child("Score_" + eKind, goGame).AddComponent<UI_Score_Manager>();
            score.m_eDrawScoreKind = eKind;
            score.m_goScoreNumber = goDigit;
        }
        GameObject goFlame = Child("Game_BG_Flame", goGame);
        goFlame.AddComponent<Game_BG_Flame>().m_goFlameTarget = Drawn("Flame", goFlame);

        // The scene itself holds only the system object
        GameObject goSystem = new GameObject("System");
        goSystem.AddComponent<System_MenuManager>().m_goMenuList = new[] { goFirst, goTitle, goGame };
        Sound_Manager sound = goSystem.AddComponent<Sound_Manager>();
        sound.m_acSoundList = Clips(Enum.GetNames(typeof(eSoundID)));
        sound.m_acMusicList = Clips(Enum.GetNames(typeof(eMusicID)));
    }

    /// <summary>
    /// Runs one line of input: a key name presses it for one frame and releases it the next,
    /// NAME:N holds it for N frames, and a number N runs N frames with no key.
    /// </summary>
    public static void Play(string line)
    {
        foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = token.Split(':');
            if (int.TryParse(token, out int iFrames))
            {
                Frames(iFrames);
            }
            else if (Enum.TryParse(parts[0], out KeyCode key) && (parts.Length == 1 || int.TryParse(parts[1], out iFrames)))
            {
                Engine.SetKey(key, true);
                Frames(parts.Length == 1 ? 1 : iFrames);
                Engine.SetKey(key, false);
                Frames(1);
            }
            else
            {
                Console.WriteLine("[player] not a key or a frame count: " + token);
            }
        }
    }

    /// <summary>
    /// A short text frame: the menu shown, the scores and level, the prompt and choice, and while a
    /// game runs the field from the top row down: settled blocks by colour, the falling piece as @.
    /// </summary>
    public static string Show()
    {
        var text = new StringBuilder();
        string menu = sc_sMenuNames.FirstOrDefault(name => GameObject.Find(name + "(Clone)")) ?? "-";
        text.AppendLine("menu " + menu + "  score " + Game_Info.GetScore_Now() + "  high " + Game_Info.GetScore_High() + "  level " + Game_Info.GetGameLevel());
        GameObject goPrompt = GameObject.Find("PressEnter");
        if (goPrompt && goPrompt.renderer.enabled) text.AppendLine("PRESS ENTER");
        GameObject goTitle = GameObject.Find("Title_Manager(Clone)");
        int iChoice = goTitle ? goTitle.GetComponent<Title_Manager>().R_mode() : -1;
        if (iChoice >= 0) text.AppendLine("choice " + sc_sChoiceNames[iChoice]);

        Game_FieldManager field = Game_FieldManager.GetInst();
        if (!field) return text.ToString();
        var cells = new char[Game_Info.GetGridSizeY(), Game_Info.GetGridSizeX()];
        for (int y = 0; y < cells.GetLength(0); y++)
        {
            for (int x = 0; x < cells.GetLength(1); x++)
            {
                cells[y, x] = field.IsBlock_Stop(x, y) ? (char)('0' + field.GetBlockColor(x, y)) : '.';
            }
        }
        foreach (Transform child in field.transform)
        {
            Game_FallBlock_Base piece = child.GetComponent<Game_FallBlock_Base>();
            for (int i = 0; piece && i < piece.GetBlockNum(); i++)
            {
                Vector3 pos = piece.GetBlockList()[i].goBlock.transform.position;
                int x = (int)Math.Round((pos.x - field.GetStopBlockX(0)) / Game_FieldManager.sc_fFieldGrid_ShiftX);
                int y = (int)Math.Round((pos.y - field.GetStopBlockY(0)) / Game_FieldManager.sc_fFieldGrid_ShiftY);
                if (!field.IsOutField(x, y)) cells[y, x] = '@';
            }
        }
        for (int y = cells.GetLength(0) - 1; y >= 0; y--)
        {
            var row = new StringBuilder("|");
            for (int x = 0; x < cells.GetLength(1); x++) row.Append(cells[y, x]);
            text.AppendLine(row + "|" + (y == Game_Info.GetDeadLineY() ? " dead line" : ""));
        }
        return text.ToString();
    }

    static void Frames(int iCount)
    {
        for (int i = 0; i < iCount; i++) Engine.Frame();
    }

    static GameObject Child(string name, GameObject goParent)
    {
        GameObject go = Engine.NewAsset(name);
        if (goParent) go.transform.parent = goParent.transform;
        return go;
    }

    static GameObject Drawn(string name, GameObject goParent)
    {
        GameObject go = Child(name, goParent);
        go.AddComponent<Renderer>();
        return go;
    }

    static AudioClip[] Clips(string[] names)
    {
        return names.Select(name => new AudioClip { name = name }).ToArray();
    }
}
