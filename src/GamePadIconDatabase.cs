/*
 * Maps a controller platform and a logical button to the sprite drawn for that button. Three
 * dictionaries, one each for Xbox 360, Xbox One and PlayStation, are filled from the inspector
 * sprite fields and keyed by the ButtonName enum's name text. Awake builds them.
 * RetrieveButtonSprite rebuilds them if it runs while they are still unset, so a lookup made
 * before Awake has run still works. Any platform other than those three falls back to the Xbox 360
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePadIconDatabase : MonoBehaviour
{
    /// <summary>
    /// Private and not serialized by Unity, so these stay null until CreateSpriteDictionary assigns
    /// them.
    /// </summary>
    Dictionary<string, Sprite> xboxDictionary;
    Dictionary<string, Sprite> xboxOneDictionary;
    Dictionary<string, Sprite> playstationDictionary;

    [Header("XBOX")]
    public Sprite xbAction1Button;
    public Sprite xbAction2Button;
    public Sprite xbAction3Button;
    public Sprite xbAction4Button;
    public Sprite xbLBButton;
    public Sprite xbRBButton;
    public Sprite xbLTButton;
    public Sprite xbRTButton;
    public Sprite xbDPadButton;
    public Sprite xbLStickButton;
    public Sprite xbRStickButton;

    [Header("XBOX ONE")]
    public Sprite xbOneAction1Button;
    public Sprite xbOneAction2Button;
    public Sprite xbOneAction3Button;
    public Sprite xbOneAction4Button;
    public Sprite xbOneLBButton;
    public Sprite xbOneRBButton;
    public Sprite xbOneLTButton;
    public Sprite xbOneRTButton;
    public Sprite xbOneDPadButton;
    public Sprite xbOneLStickButton;
    public Sprite xbOneRStickButton;

    [Header("PLAYSTATION")]
    public Sprite psAction1Button;
    public Sprite psAction2Button;
    public Sprite psAction3Button;
    public Sprite psAction4Button;
    public Sprite psLBButton;
    public Sprite psRBButton;
    public Sprite psLTButton;
    public Sprite psRTButton;
    public Sprite psDPadButton;
    public Sprite psLStickButton;
    public Sprite psRStickButton;

    /// <summary>
    /// Builds the lookups when the component wakes, so later RetrieveButtonSprite calls skip the
    /// rebuild check's work.
    /// </summary>
    void Awake()
    {
        CreateSpriteDictionary();
    }
    
    public Sprite RetrieveButtonSprite(ControllerPlatform controllerPlatform, InputController.ButtonName buttonName)
    {
        // Only two of the three dictionaries are tested, but CreateSpriteDictionary assigns all
        // three in one pass, so either being null means no build has finished.
        if(xboxDictionary == null || playstationDictionary == null)
        {
            CreateSpriteDictionary();
        }

        if(controllerPlatform == ControllerPlatform.Xbox360)
        {
            // The key is the enum member's name, so ButtonName.LB becomes "LB". A button outside
            // the eleven entries added in CreateSpriteDictionary throws KeyNotFoundException.
            return xboxDictionary[buttonName.ToString()];
        }
        else if(controllerPlatform == ControllerPlatform.XboxOne)
        {
            return xboxOneDictionary[buttonName.ToString()];
        }
        else if(controllerPlatform == ControllerPlatform.Playstation)
        {
            return playstationDictionary[buttonName.ToString()];
        }
        else
        {
            // Any ControllerPlatform value other than the three tested above uses the Xbox 360
            // sprites.
            return xboxDictionary[buttonName.ToString()];
        }
    }

    /// <summary>
    /// Each call allocates fresh dictionaries, so a rebuild replaces the earlier ones and Add never
    /// meets an existing key. The sprite references are captured at build time, so a field
    /// reassigned later is not seen until the next rebuild.
    /// </summary>
    void CreateSpriteDictionary()
    {
        xboxDictionary = new Dictionary<string, Sprite>();
        xboxDictionary.Add(InputController.ButtonName.Action1.ToString(), xbAction1Button);
        xboxDictionary.Add(InputController.ButtonName.Action2.ToString(), xbAction2Button);
        xboxDictionary.Add(InputController.ButtonName.Action3.ToString(), xbAction3Button);
        xboxDictionary.Add(InputController.ButtonName.Action4.ToString(), xbAction4Button);
        xboxDictionary.Add(InputController.ButtonName.LB.ToString(), xbLBButton);
        xboxDictionary.Add(InputController.ButtonName.RB.ToString(), xbRBButton);
        xboxDictionary.Add(InputController.ButtonName.LT.ToString(), xbLTButton);
        xboxDictionary.Add(InputController.ButtonName.RT.ToString(), xbRTButton);
        xboxDictionary.Add(InputController.ButtonName.DPad.ToString(), xbDPadButton);
        xboxDictionary.Add(InputController.ButtonName.LStick.ToString(), xbLStickButton);
        xboxDictionary.Add(InputController.ButtonName.RStick.ToString(), xbRStickButton);

        xboxOneDictionary = new Dictionary<string, Sprite>();
        xboxOneDictionary.Add(InputController.ButtonName.Action1.ToString(), xbOneAction1Button);
        xboxOneDictionary.Add(InputController.ButtonName.Action2.ToString(), xbOneAction2Button);
        xboxOneDictionary.Add(InputController.ButtonName.Action3.ToString(), xbOneAction3Button);
        xboxOneDictionary.Add(InputController.ButtonName.Action4.ToString(), xbOneAction4Button);
        xboxOneDictionary.Add(InputController.ButtonName.LB.ToString(), xbOneLBButton);
        xboxOneDictionary.Add(InputController.ButtonName.RB.ToString(), xbOneRBButton);
        xboxOneDictionary.Add(InputController.ButtonName.LT.ToString(), xbOneLTButton);
        xboxOneDictionary.Add(InputController.ButtonName.RT.ToString(), xbOneRTButton);
        xboxOneDictionary.Add(InputController.ButtonName.DPad.ToString(), xbOneDPadButton);
        xboxOneDictionary.Add(InputController.ButtonName.LStick.ToString(), xbOneLStickButton);
        xboxOneDictionary.Add(InputController.ButtonName.RStick.ToString(), xbOneRStickButton);

        playstationDictionary = new Dictionary<string, Sprite>();
        playstationDictionary.Add(InputController.ButtonName.Action1.ToString(), psAction1Button);
        playstationDictionary.Add(InputController.ButtonName.Action2.ToString(), psAction2Button);
        playstationDictionary.Add(InputController.ButtonName.Action3.ToString(), psAction3Button);
        playstationDictionary.Add(InputController.ButtonName.Action4.ToString(), psAction4Button);
        playstationDictionary.Add(InputController.ButtonName.LB.ToString(), psLBButton);
        playstationDictionary.Add(InputController.ButtonName.RB.ToString(), psRBButton);
        playstationDictionary.Add(InputController.ButtonName.LT.ToString(), psLTButton);
        playstationDictionary.Add(InputController.ButtonName.RT.ToString(), psRTButton);
        playstationDictionary.Add(InputController.ButtonName.DPad.ToString(), psDPadButton);
        playstationDictionary.Add(InputController.ButtonName.LStick.ToString(), psLStickButton);
        playstationDictionary.Add(InputController.ButtonName.RStick.ToString(), psRStickButton);
    }
}
