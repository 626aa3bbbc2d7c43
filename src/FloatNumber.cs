/*
 * A pooled popup that shows a number or a short message, optionally beside a cash, terrain or
 * defence icon. Awake picks either a world-space or a UI text label from isUI, and every setter
 * writes text, colours and scale into that one label. While active, Update reapplies the stored
 * colours each frame with the serialized alpha. SetMessage starts the "FloatNumber_01" animation,
 * and OnAnimationEnd resets the popup and hands it back through PoolInstance.kill.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class FloatNumber : MonoBehaviour {

    private Color32 darkBlueColor = new Color32(1, 54, 18, 255);
    private Color32 redColor = new Color32(255, 53, 53, 255);

    /// <summary>
    /// This class only reads this value and never writes it. SetLabelColor applies it to the label,
    /// its outline, and the cash and terrain images.
    /// </summary>
    [SerializeField] private float alpha = 0f;

    private bool isActive = false;
    private Color textColor;
    private Color outlineColor;

    private TextMeshPro numberLabel = null;
    private TextMeshProUGUI numberLabel_UI = null;

    private PoolInstance poolInstance;
    private Animator animator;

    public Image cashImage = null;
    public Image terrainImage = null;
    public Image defenceImage = null;
    public bool isUI = false;

    /// <summary>
    /// Every setter multiplies this base scale. Awake sets it to 75 for the UI label and to 1 for
    /// the world label.
    /// </summary>
    private float initialScale = 1f;

    void Awake() {
        if (isUI) {
            numberLabel_UI =  this.GetComponentInChildren<TextMeshProUGUI>();
            numberLabel_UI.fontMaterial = numberLabel_UI.fontSharedMaterial;
            initialScale = 75f;
        } else {
            numberLabel =  this.GetComponentInChildren<TextMeshPro>();
            numberLabel.fontMaterial = numberLabel.fontSharedMaterial;
            initialScale = 1f;
        }
        animator = GetComponent<Animator>();
        poolInstance = GetComponent<PoolInstance>();
    }

    void Update() {
        if (isActive) {
            SetLabelColor();
        }
    }

    /// <summary>
    /// Resets the scale and hides all icons, then picks colours by sign. 7 becomes "+7" in white
    /// with the dark outline, -7 stays "-7" in red with a white outline, and 0 counts as positive
    /// ("+0"). It does not start the animation.
    /// </summary>
    public void Init(Int32 value) {
        this.transform.localScale = Vector3.one * initialScale;
        isActive = true;
        if (cashImage != null) {
            cashImage.gameObject.SetActive(false);
        }
        if (terrainImage != null) {
            terrainImage.gameObject.SetActive(false);
        }
        if (defenceImage != null) {
            defenceImage.gameObject.SetActive(false);
        }

        string valueString = value.ToString();
        if (value >= 0) {
            valueString =  "+" + valueString;
            textColor = Color.white;
            outlineColor = darkBlueColor;
        } else {
            textColor = redColor;
            outlineColor = Color.white;
        }

        SetLabelText(valueString);
    }

    /// <summary>
    /// The cash icon is shown and placed only after SetValue writes the text, because
    /// RepositionImageAndLabel measures the label's new width.
    /// </summary>
    public void SetCashValue(Int32 value) {
        textColor = Color.white;
        outlineColor = darkBlueColor;

        SetValue(value, 1);

        if (cashImage != null) {
            cashImage.gameObject.SetActive(true);
            RepositionImageAndLabel(cashImage);
        }
        if (terrainImage != null) {
            terrainImage.gameObject.SetActive(false);
        }
        if (defenceImage != null) {
            defenceImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// SetMessage hides the cash and terrain icons, so the icon toggles must come after it. For 3
    /// the text is "+3" at three quarters of the base scale.
    /// </summary>
    public void SetTerrainValue(Int32 value) {
        string s = (value > 0 ? "+" : "-") + value;
        SetMessage(s, 0.75f);
        if (cashImage != null) {
            cashImage.gameObject.SetActive(false);
        }
        if (terrainImage != null) {
            terrainImage.gameObject.SetActive(true);
            RepositionImageAndLabel(terrainImage);
        }
        if (defenceImage != null) {
            defenceImage.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// This follows the same order as SetTerrainValue, leaving only the defence icon shown.
    /// </summary>
    public void SetDefenceValue(Int32 value) {
        string s = (value > 0 ? "+" : "-") + value;
        SetMessage(s, 0.75f);
        if (cashImage != null) {
            cashImage.gameObject.SetActive(false);
        }
        if (terrainImage != null) {
            terrainImage.gameObject.SetActive(false);
        }
        if (defenceImage != null) {
            defenceImage.gameObject.SetActive(true);
            RepositionImageAndLabel(defenceImage);
        }
    }

    /// <summary>
    /// Unlike SetMessage, this leaves the animator untouched and hides no icon.
    /// </summary>
    void SetValue(Int32 value, Single scale) {
        this.transform.localScale = Vector3.one * initialScale * scale;
        isActive = true;
        SetLabelText(value.ToString());
        textColor = Color.white;
        outlineColor = darkBlueColor;
    }

    /// <summary>
    /// Restarts "FloatNumber_01" and resets the colours to white on the dark outline, so SetColor
    /// must be called after this to take effect.
    /// </summary>
    public void SetMessage(string message, Single scale) {
        this.transform.localScale = Vector3.one * initialScale * scale;
        isActive = true;
        if (cashImage != null) {
            cashImage.gameObject.SetActive(false);
        }
        if (terrainImage != null) {
            terrainImage.gameObject.SetActive(false);
        }
        textColor = Color.white;
        outlineColor = darkBlueColor;
        SetLabelText(message);
        animator.Play("FloatNumber_01");
    }

    /// <summary>
    /// Only stores the colours. Update applies them on a later frame while the popup is active.
    /// </summary>
    public void SetColor(Color textColor, Color outlineColor) {
        this.textColor = textColor;
        this.outlineColor = outlineColor;
    }

    /// <summary>
    /// Restores the base scale and clears isActive, so Update stops recolouring before the object
    /// goes back to the pool.
    /// </summary>
    void OnAnimationEnd() {
      this.transform.localScale = Vector3.one * initialScale;
        isActive = false;
        poolInstance.kill();
    }

    void SetLabelColor() {
        if (isUI) {
          numberLabel_UI.color = new Color(textColor.r, textColor.g, textColor.b, alpha);
          numberLabel_UI.outlineColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, alpha);
          if (cashImage != null) {
              cashImage.color = ColorX.SetAlpha(cashImage.color, alpha);
          }
          if (terrainImage != null) {
            terrainImage.color = ColorX.SetAlpha(terrainImage.color, alpha);
        }
        } else {
          numberLabel.color = new Color(textColor.r, textColor.g, textColor.b, alpha);
          numberLabel.outlineColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, alpha);
        }
    }

    public void SetLabelText(string text) {
        if (isUI) {
            numberLabel_UI.text = text;
        } else {
            numberLabel.text = text;
        }
    }

    /// <summary>
    /// Centres the label and the icon as one row around x = 0, with the icon on the left.
    /// ForceMeshUpdate first makes the bounds match text that was just set. Example: a label 40
    /// wide and an icon 20 wide give a combined width of 60, so the label x = 30 - 20 = 10 and the
    /// icon x = -30 + 10 = -20, and the row spans -30 to 30. This uses numberLabel_UI, which Awake
    /// fills only when isUI is set.
    /// </summary>
    private void RepositionImageAndLabel(Image image) {
        numberLabel_UI.ForceMeshUpdate();
        Single labelWidth = numberLabel_UI.bounds.size.x * numberLabel_UI.rectTransform.localScale.x;
        Single imageWidth = image.rectTransform.sizeDelta.x *image.rectTransform.localScale.x;
        Single combinedWidth = labelWidth + imageWidth;
        Single labelDisplacement = (combinedWidth / 2) - (labelWidth / 2);
        Single imageDisplacement = -(combinedWidth / 2)+ (imageWidth / 2);
        numberLabel_UI.rectTransform.localPosition = numberLabel_UI.rectTransform.localPosition.SetX(labelDisplacement);
        image.rectTransform.localPosition = image.rectTransform.localPosition.SetX(imageDisplacement);
    }
}
