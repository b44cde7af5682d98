// The start: loads the splash scene, then plays the game from commands on standard input, one a
// line, until the input ends or the game quits.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

bool quit = false;
Application.quitting += () => quit = true;
Scenes.Register();
SceneManager.LoadScene(0);
Engine.Frame(Player.Step);
string line;
while (!quit && (line = Console.ReadLine()) != null) {
    Player.Run(line);
}
