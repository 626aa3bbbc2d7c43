/*
 * Lays out a label and an image side by side along X, centred or aligned left or right, in either
 * order. UpdateLabel sets the text and runs the layout again; UpdatePosition measures both widths
 * and places the centre of each element.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UILabelAndImageHolder : MonoBehaviour
{
    public enum Mode
    {
        LabelAndImage,
        ImageAndLabel
    }

    public enum Alignment
    {
        Left,
        Center,
        Right,
    }

    public TextMeshProUGUI label;
    public Image image;
    public Mode mode;
    public Alignment alignment;

    public void UpdateLabel(string labelText)
    {
        if (label == null)
        {
            return;
        }
        label.text = labelText;
        UpdatePosition();
    }

    public void UpdatePosition()
    {
        if (label == null || image == null)
        {
            return;
        }
        // Rebuilds the text mesh so the bounds match the text just assigned.
        label.ForceMeshUpdate();
        float labelWidth = label.bounds.size.x * label.rectTransform.localScale.x;
        float imageWidth = image.rectTransform.sizeDelta.x * image.rectTransform.localScale.x;
        float totalWidth = labelWidth + imageWidth;
        // Centred with the image first: a label of 60 and an image of 20 give a total of 80, an
        // image centre of -30 and a label centre of 10.
        float imageX = -(totalWidth / 2) + (imageWidth / 2);
        float labelX = (totalWidth / 2) - (labelWidth / 2);
        if (alignment == Alignment.Left)
        {
            // Shifting both by half the total puts the pair's left edge at 0: image -30 becomes 10
            // and label 10 becomes 50.
            imageX += totalWidth / 2;
            labelX += totalWidth / 2;
        }
        else if (alignment == Alignment.Right)
        {
            imageX -= totalWidth / 2;
            labelX -= totalWidth / 2;
        }
        // In LabelAndImage mode the label takes the left slot and the image the right slot, each offset by its own width.
        if (mode == Mode.LabelAndImage)
        {
            // With a label of 60 and an image of 20, centred, the label centre is -30 + 20 = -10
            // and the image centre is 10 + 20 = 30, so the label spans -40 to 20 and the image 20
            // to 40.
            label.rectTransform.localPosition = Vector3X.SetX(label.rectTransform.localPosition, imageX + (labelWidth - imageWidth) / 2);
            image.rectTransform.localPosition = Vector3X.SetX(image.rectTransform.localPosition, labelX + (labelWidth - imageWidth) / 2);
        }
        else
        {
            image.rectTransform.localPosition = Vector3X.SetX(image.rectTransform.localPosition, imageX);
            label.rectTransform.localPosition = Vector3X.SetX(label.rectTransform.localPosition, labelX);
        }
    }
}
