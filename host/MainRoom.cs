using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildMainRoom(GameManager manager, InputManager input, PlayerController hero, ChangingSortingLayers layers, List<PooledElement> elements, Transform canvas, Button continueButton)
    {
    }
}
