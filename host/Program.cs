using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// `dotnet run --project host`: builds the title scene, then runs one frame per line of standard
/// input until Application.Quit or the end of input. What the game logs and each scene load are
/// printed by the engine; the host adds a line when the selected UI object changes.
/// </summary>
public static class Program
{
    public static void Main()
    {
        TitleScene.Build();
        if (!Console.IsInputRedirected)
            Console.Error.WriteLine("One frame per line: Rewired action names (UISubmit, UICancel, Cancel, ...) and NAME=value for an axis (UIVertical=-1, Horizontal=1), from the pad, or from the keyboard with the prefix key: (key:UISubmit); an empty line is an idle frame.");

        GameObject shown = null;
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            TitleScene.RunLine(line);

            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            if (selected != shown)
            {
                shown = selected;
                if (selected != null) Console.WriteLine("selected: " + TitleScene.Caption(selected));
            }
        }
    }
}
