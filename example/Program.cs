using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: registers the two scenes, loads the main menu and reads typed commands until quit, Exit or the end of input.
bool running = true;
Application.quitting += () => running = false;
Scenes.Register();
SceneManager.LoadScene(0);
// As in Unity, the first frame with every Start runs before any input.
PlayerLoop.Frame();
Console.WriteLine(Commands.Usage);
while (running && Console.ReadLine() is string line && Commands.Run(line)) { }
