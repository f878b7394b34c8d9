// The start: loads the scene as the engine would, then reads typed commands on standard input, runs the
// game at 30 frames a second of game time and prints the screen after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One frame of game time. Commands that give input step one more frame of this length
    /// afterwards, so Update sees the input before the screen is printed.
    /// </summary>
    const float Frame = 1f / 30f;

    public static void Main()
    {
        Scene.Load();
        // Engine.Run(0.5f) is 15 steps of 1/30 s, the ceiling of 15 minus a small margin, which
        // gives the loaded scripts their Start and first Updates before the first screen.
        Engine.Run(0.5f);
        Console.WriteLine(Screen());
        string strLine;
        // The loop ends when the game sets Engine.QuitRequested, when input ends and ReadLine
        // gives null, or on a line that is just quit.
        while (!Engine.QuitRequested && (strLine = Console.ReadLine()) != null)
        {
            if (strLine.Trim() == "quit")
                break;
            // A null result means the command ran, so the screen is printed; any text is an error
            // shown in its place.
            Console.WriteLine(Command(strLine) ?? Screen());
        }
    }

    // Runs one typed command; returns an error to print instead of the screen.
    public static string Command(string strLine)
    {
        // Repeated spaces give no empty arguments, so a blank line returns null and just reprints
        // the screen.
        string[] vArg = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (vArg.Length == 0)
            return null;
        // A missing argument throws IndexOutOfRangeException, a bad number FormatException, and an
        // unknown key or button ArgumentException; each becomes the usage line.
        try
        {
            switch (vArg[0])
            {
                case "wait":
                    Engine.Run(Number(vArg[1]));
                    return null;
                case "hold":
                    // Key names match KeyCode ignoring case, so hold w 1 holds W.
                    KeyCode eKey = Enum.Parse<KeyCode>(vArg[1], true);
                    Engine.Hold(eKey);
                    Engine.Run(Number(vArg[2]));
                    Engine.Release(eKey);
                    // This extra step runs one frame without the key: hold W 1 gives 30 frames
                    // with W held, then 1 without.
                    Engine.Step(Frame);
                    return null;
                case "press":
                    // Input.down is cleared at the end of every Step, so a pressed key lasts
                    // exactly this one frame.
                    Engine.Press(Enum.Parse<KeyCode>(vArg[1], true));
                    Engine.Step(Frame);
                    return null;
                case "stick":
                    Stick(Number(vArg[1]), Number(vArg[2]), Number(vArg[3]));
                    return null;
                case "touch":
                    Touch(vArg[1].ToUpperInvariant());
                    return null;
                case "click":
                    return Click(vArg[1], vArg.Length > 2 ? int.Parse(vArg[2]) : 1);
            }
            return "unknown command: " + vArg[0];
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            return "usage: wait S | hold KEY S | press KEY | stick X Y S | touch A|B|C | click NAME [N] | quit";
        }
    }

    static float Number(string str)
    {
        return float.Parse(str, CultureInfo.InvariantCulture);
    }

    static Player Hero()
    {
        return GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    // The joystick reports its axes to the hero every frame while it is held, then its end.
    static void Stick(float fX, float fY, float fSeconds)
    {
        ETCJoystick pStick = GameObject.Find("Joystick").GetComponent<ETCJoystick>();
        pStick.axisX.axisValue = fX;
        pStick.axisY.axisValue = fY;
        // The hero gets OnJoystickMove once per frame until fSeconds of Frame steps have passed,
        // with the axes fixed for the whole hold.
        for (float t = 0; t < fSeconds; t += Frame)
        {
            Hero().OnJoystickMove(pStick);
            Engine.Step(Frame);
        }
        Hero().OnJoystickMoveEnd(pStick);
        Engine.Step(Frame);
    }

    // The on-screen buttons A (attack), B (charge) and C (skill): pressed for one frame.
    static void Touch(string strButton)
    {
        Player pHero = Hero();
        if (strButton == "A") pHero.OnJoysticTouchA();
        else if (strButton == "B") pHero.OnJoysticTouchB();
        else if (strButton == "C") pHero.OnJoysticTouchC();
        else throw new ArgumentException(strButton);
        Engine.Step(Frame);
        // The end call comes after one Step, so the button is down for exactly one frame; the last
        // branch is C because any other name threw above.
        if (strButton == "A") pHero.OnJoysticTouchAEnd();
        else if (strButton == "B") pHero.OnJoysticTouchBEnd();
        else pHero.OnJoysticTouchCEnd();
    }

    static string Click(string strName, int nIndex)
    {
        // Buttons are matched by object name among active objects. Names such as Close repeat
        // across prefabs, so the index picks the Nth match in Engine.Objects order.
        List<Button> vButton = Engine.Objects.Where(go => go.name == strName && go.activeInHierarchy && go.GetComponent<Button>())
            .Select(go => go.GetComponent<Button>()).ToList();
        if (nIndex < 1 || nIndex > vButton.Count)
            return "no button " + strName + " " + nIndex;
        // A button that is not interactable is refused here, because onClick.Invoke itself runs
        // the listeners regardless.
        if (!vButton[nIndex - 1].interactable)
            return "button " + strName + " is not active now";
        vButton[nIndex - 1].onClick.Invoke();
        Engine.Step(Frame);
        return null;
    }

    // Every visible Text under the canvases with its path, then the hero's HP.
    public static string Screen()
    {
        List<string> vLine = new List<string>();
        foreach (GameObject go in Engine.Objects)
        {
            Text pText = go.GetComponent<Text>();
            if (!pText || !go.activeInHierarchy || string.IsNullOrEmpty(pText.text))
                continue;
            string strPath = go.name;
            bool bShow = true;
            // Walks from the Text's object up to its root, building the path Root/.../Name. The
            // text is hidden if any CanvasGroup on the way, its own included, has alpha 0 or less.
            for (Transform p = go.transform; p; p = p.parent)
            {
                CanvasGroup pGroup = p.GetComponent<CanvasGroup>();
                if (pGroup && pGroup.alpha <= 0)
                    bShow = false;
                if (p != go.transform)
                    strPath = p.name + "/" + strPath;
                // Only texts whose root name ends in Canvas are shown, so Canvas/FatheUI/Gold/Text
                // prints while labels under other roots do not.
                if (!p.parent && !p.name.EndsWith("Canvas"))
                    bShow = false;
            }
            if (bShow)
                vLine.Add(strPath + ": " + pText.text);
        }
        HippieManager pManager = HippieManager.Instance;
        Vector3 pos = Hero().transform.position;
        // Current HP comes from the manager's level data and the maximum from the hero's
        // m_tEnemyData; the position shows only x and z, to one decimal.
        vLine.Add(string.Format(CultureInfo.InvariantCulture, "Hero HP: {0} / {1} at ({2:0.0}, {3:0.0})", pManager.m_tLevelData.nCurHP, Hero().m_tEnemyData.nHP, pos.x, pos.z));
        return string.Join(Environment.NewLine, vLine) + Environment.NewLine;
    }
}
