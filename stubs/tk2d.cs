// Stand-in for the 2D Toolkit plug-in, a renderer that is not rebuilt: a plain replacement with only
// the members that the scripts and the host call. A text mesh prints each text it is given, one line
// with its object's name, which is this build's screen.
using System;
using UnityEngine;

public class tk2dTextMesh : Component
{
    string shown = "";
    public Color color;

    public string text
    {
        get => shown;
        set
        {
            shown = value;
            Console.WriteLine(gameObject.name + ": " + value.Replace('\n', ' '));
        }
    }
}

public class tk2dSprite : Component
{
    public Color color = new Color(1, 1, 1, 1);
    public bool FlipX;
}

public class tk2dSpriteAnimator : Component
{
    public string clip = "";

    public void Play(string name) => clip = name;
}

// A tap on the button sends its message to its target, while the button is shown and enabled.
public class tk2dButton : Behaviour
{
    public GameObject targetObject;
    public string messageName;
}
