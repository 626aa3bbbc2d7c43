/*
 * Holds the battle camera and the battle foreground camera as public fields on an MVC view.
 */
using UnityEngine;


public class RBCamerasManager : RBMVCView
{
    //=====<CAMERAS>======
    public Camera battleCamera;
    public Camera battleForegroundCamera;
    //=====</CAMERAS>======
}
