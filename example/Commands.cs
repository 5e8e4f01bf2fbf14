/*
 * Turns one text line into a call on the game's GUI, host, scene gizmo or network code. Run splits
 * the line into words, tries the four two-word commands first, then the one-word ones. A false
 * result, or a parse, missing-word or overflow error, prints the usage text instead. Float
 * arguments go through Number, so they always use a dot as the decimal mark. GameOver, Button and
 * Gizmo take over the commands that need more than one call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The example's commands, one a line.
/// </summary>
public static class Commands
{
    const string Usage = "commands: wait SECONDS | tap | screen | gizmo AX AY AZ BX BY BZ [DEGREES] | show gamegui | hide gamegui"
        + " | killcam on|off | stopkillcam | forceshow | hidegroup | hint X Y [KEY] | move X Y | complete | fireworks COUNT [DELAY]"
        + " | gameover KILLS SOURCE:XP:GOLD... [endless] [post:TUTORIAL] | levelup close | button menu|restart|smith|next|refill"
        + " | username NAME | backup USER CLASS TEXT | send METHOD TEXT...";

    public static void Run(string line)
    {
        // Repeated spaces give no empty words. A blank line gives an empty array, which matches no
        // command and prints the usage.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (!Run(words))
                Console.WriteLine(Usage);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
        {
            // Only these four kinds are caught, so "hint 1" (no Y) prints usage while other
            // exceptions from the called code still propagate. A command that fails midway may
            // already have changed some state.
            Console.WriteLine(Usage);
        }
    }

    static bool Run(string[] w)
    {
        // Joins at most the first two words, so "killcam on" matches even with more words after
        // it. One-word lines match nothing here and fall through to the next switch.
        switch (string.Join(" ", w.Take(2)))
        {
            case "show gamegui":
                GameGUI.Show(() => Console.WriteLine("GameGUI: onHide ran"));
                return true;
            case "hide gamegui":
                GameGUI.Hide();
                return true;
            case "killcam on":
            case "killcam off":
                // The case label has already fixed w[1] to on or off.
                GameGUI.Instance.SetKillCamGUIEnabled(w[1] == "on");
                return true;
            case "levelup close":
                LevelUpGUI.Hide();
                return true;
        }
        // An empty line has no w[0], so it is mapped to an empty name that matches no case.
        switch (w.Length == 0 ? "" : w[0])
        {
            case "wait":
                Host.Run(Number(w[1]));
                return true;
            case "tap":
                Host.Click();
                return true;
            case "screen":
                Console.Write(Host.Screen());
                return true;
            case "gizmo":
                // Every word after gizmo must parse as a number. Fewer than six make Gizmo throw,
                // which prints usage, but with three to five numbers point A is already placed.
                Gizmo(w.Skip(1).Select(Number).ToArray());
                return true;
            case "stopkillcam":
                GameGUI.Instance.ForceStopKillCam();
                return true;
            case "forceshow":
                GameGUI.Instance.ForceShow();
                return true;
            case "hidegroup":
                GameGUI.Instance.HideGroup();
                return true;
            case "hint":
                // A fourth word becomes the hint's LanguageKey; without one, null is passed.
                FingerHintGUI.Point(new Vector2(Number(w[1]), Number(w[2])), w.Length > 3 ? new LanguageKey { Key = w[3] } : null);
                return true;
            case "move":
                FingerHintGUI.Move(new Vector2(Number(w[1]), Number(w[2])));
                return true;
            case "complete":
                FingerHintGUI.Complete();
                return true;
            case "gameover":
                GameOver(w);
                return true;
            case "button":
                // An unknown button name returns false, so usage is printed.
                return Button(w[1]);
            case "username":
                WebSocketProxy.SendUserName(PrintReply, w[1]);
                return true;
            case "backup":
                // The third word goes through WebSocketProxy.Encode, and the request is stamped
                // with the local time in round-trip "o" format.
                WebSocketProxy.SendClassBackup(PrintReply, w[1], 0, w[2], WebSocketProxy.Encode(w[3]), DateTime.Now.ToString("o"));
                return true;
            case "send":
                // The first argument is a single header byte, 0 to 255; 256 throws
                // OverflowException and prints usage. Each remaining word is encoded as a message
                // of its own.
                NetworkHandler.Instance.Send(r => Console.WriteLine("response: success " + r.Success + ", data " + r.Data), new[] { byte.Parse(w[1]) },
                    w.Skip(2).Select(WebSocketProxy.Encode).ToArray());
                return true;
            case "fireworks":
                // A third word is read as the float delay; without it the one-argument PopRandom
                // runs.
                if (w.Length > 2)
                    GUIFireWork.PopRandom(int.Parse(w[1]), Number(w[2]));
                else
                    GUIFireWork.PopRandom(int.Parse(w[1]));
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the match result in GameControl, then shows the defeat screen.
    /// </summary>
    static void GameOver(string[] w)
    {
        GameControl.EnemiesKilled = int.Parse(w[1]);
        // A fresh stat, so rewards from an earlier gameover command do not add up.
        GameControl.CurrentStat = new LevelStat();
        // Any word equal to endless, in any position, turns endless mode on.
        GameControl.IsEndlessMode = w.Contains("endless");
        // Reset, so that a line without a post: word leaves no tutorial from an earlier run.
        GameControl.CurrentLevel.PostTutorial = 0;
        // Skips the command word and the kill count. For example, "gameover 7 enemy:10:5 post:2"
        // gives one Enemy reward of 10 XP and 5 gold and sets PostTutorial to 2. One-part words
        // such as endless are ignored.
        foreach (var parts in w.Skip(2).Select(word => word.Split(':')))
        {
            if (parts[0] == "post")
                GameControl.CurrentLevel.PostTutorial = int.Parse(parts[1]);
            else if (parts.Length == 3)
                GameControl.CurrentStat.RewardStats.Add(new LevelRewardStat
                {
                    RewardSourceType = Enum.Parse<LevelRewardSourceType>(parts[0], true),
                    XP = int.Parse(parts[1]),
                    Gold = int.Parse(parts[2])
                });
        }
        // Runs only after every word is parsed. An unknown source name throws ArgumentException
        // first, which leaves the stat partly filled and the screen not shown.
        GameOverGUI.Show();
    }

    static void PrintReply(WSCallback reply)
    {
        // Prints the code alone when args is null; otherwise it appends each arg's Data, joined by
        // commas.
        Console.WriteLine("reply: " + reply.code + (reply.args == null ? "" : " " + string.Join(", ", reply.args.Select(a => a.Data))));
    }

    static bool Button(string name)
    {
        var gui = GameOverGUI.Instance;
        switch (name)
        {
            case "menu":
                gui.OnMenuButton();
                return true;
            case "restart":
                gui.OnRestartButton();
                return true;
            case "smith":
                gui.OnSmithButton();
                return true;
            case "next":
                gui.OnNextLevelButton();
                return true;
            case "refill":
                gui.OnTryToRefill();
                return true;
        }
        return false;
    }

    static float Number(string word)
    {
        // Invariant culture reads "0.5" the same way whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static string Format(IEnumerable<float> values)
    {
        // Keeps at most two decimals and drops trailing zeros: 30 prints "30" and 12.5 prints
        // "12.5".
        return string.Join(", ", values.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// Places A and B, turns the shared rotation about z when degrees are given, and draws the
    /// gizmos as the editor does.
    /// </summary>
    static void Gizmo(float[] n)
    {
        var gizmo = GameScene.Gizmo;
        gizmo.A.position = new Vector3(n[0], n[1], n[2]);
        gizmo.B.position = new Vector3(n[3], n[4], n[5]);
        // The rotation transform is handed to the gizmo only when a seventh number is given;
        // otherwise it is cleared.
        gizmo.RotationTransform = n.Length > 6 ? GameScene.GizmoRotation : null;
        // Half the angle in radians, that is degrees × π / 360. For 90 degrees this is π/4.
        double half = n.Length > 6 ? n[6] * Math.PI / 360 : 0;
        // A z-axis quaternion from the half angle: 90 degrees gives (0, 0, 0.707, 0.707), and no
        // degrees gives the identity (0, 0, 0, 1), so an earlier turn is always reset.
        GameScene.GizmoRotation.rotation = new Quaternion(0, 0, (float)Math.Sin(half), (float)Math.Cos(half));
        // The four angle lists printed below are read after this draw.
        Host.DrawGizmos();
        Console.WriteLine("A->B: " + Format(gizmo.AToBAngles));
        Console.WriteLine("A->B projected: " + Format(gizmo.AToBProjectedAngles));
        Console.WriteLine("B->A: " + Format(gizmo.BToAAngles));
        Console.WriteLine("B->A projected: " + Format(gizmo.BToAProjectedAngles));
    }
}
