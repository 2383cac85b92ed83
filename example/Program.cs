// The start: does the engine's part. Builds the scene named on the command line (menu, end or dungeon),
// runs its first frames, then reads typed lines until its input ends:
//   <object> <method> [arg...]  sends that message to the object, as an NGUI button does
//   click <text>                clicks the OnGUI button with that text
//   wait <seconds>              lets that much game time pass
using System;
using System.Linq;
using UnityEngine;

var scene = args.Length > 0 ? args[0] : "menu";
if(scene == "end")
	Scenes.BuildEnd();
else if(scene == "dungeon")
	Scenes.BuildDungeon();
else
	Scenes.BuildMenu();
Engine.Run(0.1f);

string line;
while(!Engine.quit && (line = Console.ReadLine()) != null)
{
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if(words.Length == 0)
		continue;
	if(words[0] == "wait")
		Engine.Run(float.Parse(words[1]));
	else if(words[0] == "click")
		GUI.clicked = string.Join(" ", words.Skip(1));
	else
		GameObject.Find(words[0])?.SendMessage(words[1], words.Skip(2).Select(Arg).ToArray());
	Engine.Run(0.1f);
}
if(!Engine.quit)
	Application.Quit(); // the player closes the game

// A scene object's name, else a number, else text.
static object Arg(string word)
{
	return (object)GameObject.Find(word) ?? (double.TryParse(word, out var number) ? number : word);
}
