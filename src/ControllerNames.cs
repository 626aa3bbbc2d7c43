/*
 * Sorts a gamepad into a platform by checking whether its reported name appears in one of three
 * public static name lists. The lists can be extended at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllerNames
{
    public ControllerNames()
    {

    }

    public static bool IsXbox360Controller(string controllerName)
    {
        return Xbox360NameList.Contains(controllerName);
    }


    public static bool IsXboxOneController(string controllerName)
    {
        return XboxOneNameList.Contains(controllerName);
    }


    public static bool IsPlaystationController(string controllerName)
    {
        return PlaystationNameList.Contains(controllerName);
    }

    public static List<string> Xbox360NameList = new List<string>()
    {
        "XBox 360 Controller"
    };


    /// <summary>
    /// Both spellings are listed because List.Contains does an exact, case-sensitive string match.
    /// </summary>
    public static List<string> XboxOneNameList = new List<string>()
    {
        "XBox One Controller",
        "Xbox One Controller"
    };

    public static List<string> PlaystationNameList = new List<string>()
    {
        "PlayStation 3 Controller",
        "PlayStation 4 Controller",
    };
}
