// The host example: does the Unity player's part and no more. It puts the start in the scene,
// runs frames of 1/60 s, and reads typed commands: up, down, left, right, k, quit.
using Qarth;
using SydaTia.Game;
using System;
using System.Linq;
using UnityEngine;

new GameObject("GameStart").AddComponent<GameStart>();
Engine.Run(1);
Report();
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    // A swipe is a mouse press, then a release 200 pixels away a frame later; screen y points up.
    Vector3 press = new Vector3(400, 400, 0);
    switch (line.Trim())
    {
        case "up": Swipe(press, new Vector3(0, 200, 0)); break;
        case "down": Swipe(press, new Vector3(0, -200, 0)); break;
        case "left": Swipe(press, new Vector3(-200, 0, 0)); break;
        case "right": Swipe(press, new Vector3(200, 0, 0)); break;
        case "k": Input.PressKey(KeyCode.K); break;
        default: Console.WriteLine("commands: up, down, left, right, k, quit"); continue;
    }
    Engine.Run(3);
    Report();
}

static void Swipe(Vector3 press, Vector3 drag)
{
    Input.PressMouse(press);
    Engine.Frame();
    Input.ReleaseMouse(press + drag);
}

// Row 0 is the level code's first row, at +z; column 0 is its first cell, at -x.
static void Report()
{
    GameCtrl game = TMonoSingleton<GameCtrl>.S;
    string[] rows = game.MissionData.MissionCode.Split('_');
    // Each item group (a '#'-separated segment holding a comma) takes one cell.
    int columns = string.Concat(rows[0].Split('#').Select(s => s.Contains(",") ? "9" : s)).Length;
    Vector3 p = game.Player.transform.position;
    Console.WriteLine("level {0}: player at row {1}, column {2}; steps left {3}; grass left {4}",
        game.MissionData.CurLevel, Math.Round((rows.Length - 1) / 2f - p.z), Math.Round(p.x + (columns - 1) / 2f),
        game.MissionData.CurStepCount, game.AllGrass.Count);
}
