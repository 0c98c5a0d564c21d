/*
 * Plain serializable record of one menu entry's name, link, scene, page, location, icons, type,
 * screen rectangle and label colors; no behavior.
 */
using System;

using UnityEngine;



[Serializable]
public class MenuButton {

    public string name;
    public string url;

    public string scene;

    public MenuPage menuSelection;

    public Transform location;

    public Texture2D icon_Normal;
    public Texture2D icon_Hover;

    public MenuButtonType buttonType;

    public Rect position = new Rect();

    public Color scene_LabelColor = Color.white;
    public Color scene_LabelEffectColor = Color.white;
}
